/*
 * Shows one console message as a UI row. SetMessage stores a DebugConsoleMessage, tints the image
 * by its log type and shows its text. A click on the button raises OnShowMessageEvent with the
 * stored message. Start connects the click handler, and OnDestroy removes it and drops all
 * subscribers.
 */
using System;
using System.Collections.Generic;
using Core.Logging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Admin
{
    public class AdminConsoleMessageItem : MonoBehaviour
    {
        [SerializeField]
        private Image _logTypeImage;

        [SerializeField]
        private TextMeshProUGUI _logMessageText;

        [SerializeField]
        private Button _showMessageButton;

        /// <summary>
        /// Maps all five UnityEngine.LogType values to a tint, so the lookup in SetMessage finds a
        /// colour for any defined log type. Error and Exception share red.
        /// </summary>
        private readonly Dictionary<LogType, Color> _logTypeColors;

        public AdminConsoleMessageItem()
        {
            _logTypeColors = new Dictionary<LogType, Color>
            {
                {LogType.Log, Color.white},
                {LogType.Warning, Color.yellow},
                {LogType.Error, Color.red},
                {LogType.Exception, Color.red},
                {LogType.Assert, Color.blue}
            };
        }

        public DebugConsoleMessage Message { get; private set; }

        public event Action<DebugConsoleMessage> OnShowMessageEvent = null;

        // Called after awake and enable only one time.
        protected void Start()
        {
            _showMessageButton.onClick.AddListener(OnShowMessageButtonClicked);
        }

        private void OnShowMessageButtonClicked()
        {
            // Sends whatever SetMessage last stored. If the row is clicked before SetMessage runs,
            // it sends the property's default value.
            OnShowMessageEvent?.Invoke(Message);
        }

        protected void OnDestroy()
        {
            _showMessageButton.onClick.RemoveAllListeners();
            // Clearing the event drops every subscriber, so a destroyed row keeps no references to
            // its listeners.
            OnShowMessageEvent = null;
        }

        public void SetMessage(DebugConsoleMessage message)
        {
            Message = message;

            // The indexer throws KeyNotFoundException for a LogType value that is not one of the
            // five mapped ones.
            _logTypeImage.color = _logTypeColors[Message.LogType];
            _logMessageText.text = Message.Message;
        }
    }
}
