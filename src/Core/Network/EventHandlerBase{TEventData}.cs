using System;
using GameCommonLibrary.DataProtocolCode;
using MessagePack;

namespace Core.Network
{
    /// <summary>
    /// Handles a server event and raises a callback with data of type "TEventData".
    /// </summary>
    /// <typeparam name="TEventData">data received from the server</typeparam>
    public abstract class EventHandlerBase<TEventData> : IEventHandler
    {
        /// <summary>
        /// Represents a callback when receiving data
        /// </summary>
        private readonly Action<TEventData> _handleCallback;

        public abstract EventCode Code { get; }

        public EventHandlerBase(Action<TEventData> handleCallback)
        {
            _handleCallback = handleCallback;
        }

        /// <summary>
        /// Deserializes the LZ4-compressed MessagePack payload as TEventData, so the server must
        /// send exactly this type for the event's code; a mismatch throws here before the callback
        /// runs.
        /// </summary>
        public void HandleEvent(byte[] data)
        {
            var typedData = LZ4MessagePackSerializer.Deserialize<TEventData>(data);

            // A null callback is allowed: the payload is still deserialized, then dropped.
            _handleCallback?.Invoke(typedData);
        }
    }
}
