/*
 * In-match menu popup with three buttons: one resumes play by closing the menu, one opens the
 * options popup on top of it, and one ends the match through the injected FPS manager.
 */
using Core.Ui.Popups;
using FPS;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    public class GameMenuPopup : UiPopupController
    {
        /// <summary>
        /// Zenject fills this through the property's private setter.
        /// </summary>
        [Zenject.Inject] private FpsManager FpsManager { get; set; }
        [SerializeField] private Button _backToGameButton;
        [SerializeField] private Button _optionsButton;
        [SerializeField] private Button _leaveMatchButton;

        protected override void Start()
        {
            _backToGameButton.onClick.AddListener(OnBackToGameButtonClicked);
            _optionsButton.onClick.AddListener(OnOptionsButtonClicked);
            _leaveMatchButton.onClick.AddListener(OnLeaveMatchButtonClicked);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _backToGameButton.onClick.RemoveAllListeners();
            _optionsButton.onClick.RemoveAllListeners();
            _leaveMatchButton.onClick.RemoveAllListeners();
        }

        private void OnBackToGameButtonClicked()
        {
            ClosePopup();
        }

        private void OnOptionsButtonClicked()
        {
            // The menu stays open underneath the options popup.
            OpenPopup<OptionsPopup>();
        }
        
        private void OnLeaveMatchButtonClicked()
        {
            // Leaving only calls the FPS manager; this popup does not close itself here.
            FpsManager.CloseFpsMode();
        }
    }
}
