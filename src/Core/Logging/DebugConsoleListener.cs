/*
 * Subscribes to Unity's Application.logMessageReceived when constructed and keeps every message it
 * receives. Each message is wrapped in a DebugConsoleMessage, appended to ReceivedMessages and
 * then passed to OnConsoleMessageReceivedEvent subscribers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Core.Logging
{
    internal class DebugConsoleListener
    {
        public event Action<DebugConsoleMessage> OnConsoleMessageReceivedEvent;
        private      List<DebugConsoleMessage>   _receivedMessages;

        public DebugConsoleListener() 
        {
            _receivedMessages = new List<DebugConsoleMessage>();
            // Only messages logged after construction are recorded. The list grows with every
            // message, and this class never trims it.
            Application.logMessageReceived += OnConsoleLogReceived;
        }
        
        public List<DebugConsoleMessage> ReceivedMessages => _receivedMessages;

        private void OnConsoleLogReceived(string condition, string stacktrace, LogType type)
        {
            DebugConsoleMessage debugConsoleMessage = new DebugConsoleMessage
            {
                Message    = condition,
                Stacktrace = stacktrace,
                LogType    = type
            };
            _receivedMessages.Add(debugConsoleMessage);
            // Listeners fire after the add, so a handler already finds the message in
            // ReceivedMessages.
            OnConsoleMessageReceivedEvent?.Invoke(debugConsoleMessage);
        }
    }
}
