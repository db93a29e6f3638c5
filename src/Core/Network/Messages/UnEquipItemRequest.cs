/*
 * Sends OperationCode.UnEquipItem with an ItemId payload; the bool callback is optional and
 * defaults to null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Network.Messages
{
    public class UnEquipItemRequest : RequestBase<ItemId, bool>
    {
        public UnEquipItemRequest(ItemId itemId, Action<bool> callback = null) : base(itemId, callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.UnEquipItem;
    }
}
