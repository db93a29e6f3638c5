/*
 * Handles EventCode.UserOnlineEvent: the payload is deserialized as a single int and passed to any
 * non-null callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.EventHandlers
{
    public class OnlinePlayersEventHandler : EventHandlerBase<int>
    {
        public OnlinePlayersEventHandler(Action<int> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UserOnlineEvent;
    }
}
