/*
 * Handles EventCode.InventoryUpdate: the base class deserializes the bytes into
 * InventoryItemModelContainer and passes the result to the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Inventory;

namespace Core.Network.EventHandlers
{
    public class InventoryUpdateEventHandler : EventHandlerBase<InventoryItemModelContainer>
    {
        public InventoryUpdateEventHandler(Action<InventoryItemModelContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.InventoryUpdate;
    }
}
