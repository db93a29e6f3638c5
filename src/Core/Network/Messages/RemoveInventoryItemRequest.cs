/*
 * Sends OperationCode.RemoveItem with an ItemInfo payload, while the related equip and use
 * requests send ItemId; the bool callback is optional.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Network.Messages
{
    public sealed class RemoveInventoryItemRequest : RequestBase<ItemInfo, bool>
    {
        public RemoveInventoryItemRequest(ItemInfo data, Action<bool> responseCallback = null) : base(data, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.RemoveItem;
    }
}
