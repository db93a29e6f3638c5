/*
 * One-button message popup. Init takes the title, message and button label either as separate
 * strings or as a MessagePopupArgs bundle, and the button closes the popup. On close the message
 * and button label are emptied, but the title text stays until the next Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    /// <summary>
    /// Value bundle of the three texts. ButtonText is "OK" when the caller omits it.
    /// </summary>
    public struct MessagePopupArgs
    {
        public readonly string Title;
        public readonly string Message;
        public readonly string ButtonText;

        public MessagePopupArgs(string title, string message, string buttonText = "OK")
        {
            Title = title;
            Message = message;
            ButtonText = buttonText;
        }
    }

    public sealed class InfoMessagePopup : UiPopupController
    {
        [SerializeField]
        private TextMeshProUGUI _titleText;

        [SerializeField]
        private TextMeshProUGUI _messageText;

        [SerializeField]
        private TextButton _closeButton;

        public void Init(string title, string messageText, string buttonText)
        {
            _titleText.text = title;
            _messageText.text = messageText;
            _closeButton.Text = buttonText;
        }

        /// <summary>
        /// Forwards to the string overload, so both overloads fill the same three fields.
        /// </summary>
        public void Init(MessagePopupArgs args)
        {
            Init(args.Title, args.Message, args.ButtonText);
        }

        protected override void Start()
        {
            _closeButton.onClick.AddListener(ClosePopup);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _closeButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// base.OnClose runs first, then Clear empties the message and button label.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            Clear();
        }

        private void Clear()
        {
            _messageText.text = string.Empty;
            _closeButton.Text = string.Empty;
        }
    }
}
