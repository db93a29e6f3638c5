/*
 * Handles EventCode.WorldObjectRemove: unlike the move and enter handlers, the payload here is
 * deserialized into SessionObjectInfoContainer before any non-null callback runs.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.SOI;

namespace Core.Network.EventHandlers
{
    public class WorldObjectRemoveHandler : EventHandlerBase<SessionObjectInfoContainer>
    {
        public WorldObjectRemoveHandler(Action<SessionObjectInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.WorldObjectRemove;
    }
}
