/*
 * Asks whether to heal zombies and reports the choice to PlayerDataContext. Both buttons call
 * RecoveryZombie, with true for recover and false for close, and then close the popup, so the
 * context gets an answer either way.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Core.Player;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class RecoveryPersonPopup : UiPopupController
    {
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private Button _recoveryButton;
        [SerializeField] private Button _closeButton;

        private PlayerDataContext _playerContext;

        [Inject]
        private void Construct(PlayerDataContext playerContext)
        {
            _playerContext = playerContext;
        }

        /// <summary>
        /// Sets only the message text; for example, 3 shows "You can heal 3 zombies".
        /// </summary>
        public void Init(int recoveredPersonsCount)
        {
            _messageText.text = $"You can heal {recoveredPersonsCount} zombies";
        }

        protected override void Start()
        {
            _recoveryButton.onClick.AddListener(OnRecoveryClicked);
            _closeButton.onClick.AddListener(OnCloseClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _recoveryButton.onClick.RemoveAllListeners();
            _closeButton.onClick.RemoveAllListeners();
        }

        private void OnRecoveryClicked()
        {
            _playerContext.RecoveryZombie(true);
            ClosePopup();
        }

        private void OnCloseClicked()
        {
            _playerContext.RecoveryZombie(false);
            ClosePopup();
        }
    }
}
