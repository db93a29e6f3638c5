/*
 * Handles EventCode.UpdateHealth by deserializing into WorldObjectInfoContainer, the same type
 * used by the move and enter handlers; only the code differs.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.WOI;

namespace Core.Network.EventHandlers
{
    public class HealthUpdateHandler : EventHandlerBase<WorldObjectInfoContainer>
    {
        public HealthUpdateHandler(Action<WorldObjectInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateHealth;
    }
}
