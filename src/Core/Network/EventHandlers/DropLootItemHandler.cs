/*
 * Handles EventCode.SendDropLoot: the base class deserializes the bytes into NetworkItemModelInfo
 * and passes the result to the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;

namespace Core.Network.EventHandlers
{
    public sealed class DropLootItemHandler : EventHandlerBase<NetworkItemModelInfo>
    {
        public DropLootItemHandler(Action<NetworkItemModelInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.SendDropLoot;
    }
}
