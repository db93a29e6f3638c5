/*
 * Base for network event handlers that carry no payload: subclasses supply their EventCode, and
 * HandleEvent runs the callback given at construction.
 */
using System;

using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent;

using UnityEngine;

namespace Core.Network
{
    public abstract class EventHandlerBase : IEventHandler
    {
        private readonly Action _handleCallback;

        public abstract EventCode Code { get; }

        public EventHandlerBase(Action handleCallback)
        {
            _handleCallback = handleCallback;
        }

        public void HandleEvent(byte[] data)
        {
            // A payload is never parsed, only logged with the event code. The callback runs for
            // null, empty and non-empty data alike, and is skipped when none was given.
            if (data != null && data.Length > 0)
            {
                Debug.LogFormat("Ignore event data {0}", Code);
            }

            _handleCallback?.Invoke();
        }
    }
}
