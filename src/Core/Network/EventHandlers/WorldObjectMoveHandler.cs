/*
 * Handles EventCode.WorldObjectMove by deserializing into WorldObjectInfoContainer, the same type
 * used by the health and enter handlers.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.WOI;

namespace Core.Network.EventHandlers
{
    public class WorldObjectMoveHandler : EventHandlerBase<WorldObjectInfoContainer>
    {
        public WorldObjectMoveHandler(Action<WorldObjectInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.WorldObjectMove;
    }
}
