/*
 * Switches the main menu between the title window and the in-world play window, and runs the enter
 * and exit transitions as coroutines. Entering opens EnterGameWorldPopup, waits for its
 * IsFinished, calls EnterToWorld and polls InWorld each frame before showing the play window.
 * Exiting calls ExitFromWorld, clears the map markers and waits for InWorld to turn false before
 * returning to the title window. On a first launch, Start also chains the name and character
 * popups.
 */
using System.Collections;
using Core.Player;
using Core.Ui.MainMenu;
using Core.Ui.Popups;
using UnityEngine;
using Zenject;

namespace Core.Ui
{
    public class MainMenuUiSceneController : UiSceneController
    {
        [SerializeField]
        private MainMenuTitleWindow _titleWindow;
        [SerializeField]
        private MainMenuPlayWindow _playWindow;

        private World.WorldDataContext WorldContext { get; set; }
        private PlayerDataContext PlayerContext { get; set; }
        
        [Inject]
        private void Construct(World.WorldDataContext worldDataContext, PlayerDataContext playerContext)
        {
            WorldContext = worldDataContext;
            PlayerContext = playerContext;
        }

        protected override void Start()
        {
            _titleWindow.OnPlayButtonClickedEvent += EnterGameworld;
            _playWindow.OnBackButtonClickedEvent += ExitGameworld;
            CurrentUIController = _titleWindow;
            
            // The starting window follows the world state, so a scene loaded while already in the
            // world opens on the play window.
            if (WorldContext.InWorld)
            {
                ShowWindow(_playWindow);
            }
            else
            {
                ShowWindow(_titleWindow);
            }

            CheckFirstLaunch();
        }

        private void CheckFirstLaunch()
        {
            if (PlayerContext.IsFirstLaunch == false) return;
            var popupChoosePlayerName = OpenPopup<ChooseUserNamePopup>();
            // The character popup opens only after the name popup closes, which keeps the two
            // steps in order.
            popupChoosePlayerName.OnPopupClosedEvent += () =>
            {
                OpenPopup<ChooseCharacterPopup>();
            };
        }

        private void ExitGameworld()
        {
            StartCoroutine(ExitGameworldCoroutine());
        }
        
        private void EnterGameworld()
        {
            StartCoroutine(EnterGameworldCoroutine());
        }

        private IEnumerator ExitGameworldCoroutine()
        {
            WorldContext.ExitFromWorld();
            OnlineMaps.instance.RemoveAllMarkers();
            
            var popup = OpenPopup<EnterGameWorldPopup>();
            popup.SetState(EnterGameWorldPopup.PopupState.ExitWorld);
            
            // No timeout here: the exit popup stays open until InWorld turns false.
            while (WorldContext.InWorld)
            {
                yield return null;
            }
            
            popup.ClosePopup();
            
            ShowWindow(_titleWindow);
        }
        
        private IEnumerator EnterGameworldCoroutine()
        {
            var popup = OpenPopup<EnterGameWorldPopup>();
            popup.SetState(EnterGameWorldPopup.PopupState.EnterWorld);

            // IsFinished is set by the popup's own coroutine after its GPS checks, so world entry
            // waits for them to end.
            while (popup.IsFinished == false)
            {
                yield return new WaitForEndOfFrame();
            }
            
            WorldContext.EnterToWorld();
            
            while (WorldContext.InWorld == false)
            {
                yield return new WaitForEndOfFrame();
            }

            popup.ClosePopup();
            
            ShowWindow(_playWindow);
        }
    }
}
