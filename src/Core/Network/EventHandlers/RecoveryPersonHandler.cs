/*
 * Handles EventCode.RecoveryEvent: the payload is deserialized as a single bool and passed to any
 * non-null callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.EventHandlers
{
    public sealed class RecoveryPersonHandler : EventHandlerBase<bool>
    {
        public RecoveryPersonHandler(Action<bool> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.RecoveryEvent;
    }
}
