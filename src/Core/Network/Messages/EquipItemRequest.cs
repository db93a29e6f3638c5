/*
 * Sends OperationCode.EquipItem with an ItemId payload; the bool callback is optional and defaults
 * to null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Network.Messages
{
    public sealed class EquipItemRequest : RequestBase<ItemId, bool>
    {
        public EquipItemRequest(ItemId data, Action<bool> callback = null) : base(data, callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.EquipItem;
    }
}
