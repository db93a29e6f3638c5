/*
 * Yes/no confirmation popup. A caller opens it and calls Init to set the title, message, button
 * labels and result callback. Either button then reports its choice and closes the popup. Start
 * wires accept to report true and decline to report false, both through OnClicked.
 */
using System;
using Core.Ui.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    public sealed class AcceptMessagePopup : UiPopupController
    {
        [SerializeField]
        private TextMeshProUGUI _titleText;

        [SerializeField]
        private TextMeshProUGUI _messageText;

        [SerializeField]
        private TextMeshProUGUI _acceptButtonText;

        [SerializeField]
        private TextMeshProUGUI _declineButtonText;

        [SerializeField]
        private Button _acceptButton;

        [SerializeField]
        private Button _declineButton;

        /// <summary>
        /// Set only by Init. When it is null, a button press just closes the popup.
        /// </summary>
        private Action<bool> _onClickedAction;

        protected override void Start()
        {
            _acceptButton.onClick.AddListener(() => OnClicked(true));
            _declineButton.onClick.AddListener(() => OnClicked(false));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _acceptButton.onClick.RemoveAllListeners();
            _declineButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Replaces any earlier callback rather than adding to it. Init does not depend on Start,
        /// so it can run before the listeners are wired.
        /// </summary>
        public void Init(string title, string message, string yesText = "Yes", string noText = "No", Action<bool> onClickedResultAction = null)
        {
            _titleText.text = title;
            _messageText.text = message;
            _acceptButtonText.text = yesText;
            _declineButtonText.text = noText;
            _onClickedAction = onClickedResultAction;
        }

        /// <summary>
        /// The callback runs before ClosePopup is called.
        /// </summary>
        private void OnClicked(bool clickResult)
        {
            _onClickedAction?.Invoke(clickResult);
            ClosePopup();
        }
    }
}
