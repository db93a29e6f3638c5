/*
 * Shows a modal message while the player enters or leaves the game world. SetState sets the text
 * and, for entering, starts a coroutine that waits for GPS to be allowed and starts the location
 * service if needed. It then gives the service short, capped waits to start and to report a
 * position, and finally sets IsFinished. The scene controller polls IsFinished before it enters
 * the world, while the exit state only changes the text.
 */
using System.Collections;
using Core.GPS;
using GameCommonLibrary.MessagePackContent.World.WOP;
using TMPro;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.Ui
{
    public class EnterGameWorldPopup : UiPopupController
    {
        public enum PopupState
        {
            EnterWorld,
            ExitWorld
        }

        private const string EnterWorldText = "Enter to Gameworld";
        private const string ExitWorldText = "Exit from Gameworld";
        private const string EnableGpsOnDevice = "Please enable GPS on your device";
        private const string ReceivingGpsData = "Receiving GPS data";

        [SerializeField]
        private TextMeshProUGUI _messageText;

        private PopupState _state;

        /// <summary>
        /// Set once, at the end of EnterWorldCoroutine; the ExitWorld state starts no coroutine, so
        /// only the enter flow can wait on this flag.
        /// </summary>
        public bool IsFinished { get; private set; }

        private ILocationService LocationService { get; set; }

        public void SetState(PopupState popupState)
        {
            _state = popupState;
            switch (_state)
            {
                case PopupState.EnterWorld:
                    _messageText.text = EnterWorldText;
                    // Runs on UniRx's MainThreadDispatcher rather than on this popup, so the
                    // coroutine does not depend on the popup's own GameObject being active.
                    MainThreadDispatcher.StartCoroutine(EnterWorldCoroutine());
                    break;
                case PopupState.ExitWorld:
                    _messageText.text = ExitWorldText;
                    break;
            }
        }

        [Inject]
        private void Construct(ILocationService locationService)
        {
            LocationService = locationService;
        }

        private IEnumerator EnterWorldCoroutine()
        {
            yield return new WaitForSeconds(0.5f);

            float timer = 0f;
            float showTextDuration = 1f;

            // No time limit here: the GPS prompt is rewritten each frame for as long as the state
            // stays DisabledByUser.
            while (LocationService.CurrentState.Value == LocationState.DisabledByUser)
            {
                _messageText.text = EnableGpsOnDevice;
                yield return new WaitForEndOfFrame();
            }

            if (LocationService.IsRunning == false)
            {
                LocationService.StartService();
                _messageText.text = ReceivingGpsData;
            }

            timer = 0f;
            // Both waits are capped by showTextDuration, so the coroutine goes on even with no
            // running service or no fix; once GPS is allowed it takes at most 0.5 s + 1 s + 1 s +
            // 0.5 s = 3 s.
            while (LocationService.IsRunning == false && timer < showTextDuration)
            {
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            WorldPosition locationPosition = default;
            timer = 0f;
            // A location equal to default WorldPosition is treated as no position received yet.
            while (LocationService.Location.Value.Equals(locationPosition) && timer < showTextDuration)
            {
                timer += Time.deltaTime;
                _messageText.text = ReceivingGpsData;
                yield return new WaitForEndOfFrame();
            }

            _messageText.text = EnterWorldText;
            
            yield return new WaitForSeconds(0.5f);

            IsFinished = true;
        }
    }
}
