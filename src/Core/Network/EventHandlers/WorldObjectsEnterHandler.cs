/*
 * Handles EventCode.WorldObjectEnter by deserializing into WorldObjectInfoContainer, the same type
 * used by the health and move handlers.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.WOI;

namespace Core.Network.EventHandlers
{
    public class WorldObjectsEnterHandler : EventHandlerBase<WorldObjectInfoContainer>
    {
        public WorldObjectsEnterHandler(Action<WorldObjectInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.WorldObjectEnter;
    }
}
