/*
 * Sends OperationCode.AddItemToInventory, handing a NetworkItemModelInfo payload and a required
 * bool-typed callback to RequestBase through its two-argument constructor.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;

namespace Core.Network.Messages
{
    public class AddInventoryItemRequest : RequestBase<NetworkItemModelInfo, bool>
    {
        public AddInventoryItemRequest(NetworkItemModelInfo data, Action<bool> responseCallback) : base(data, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.AddItemToInventory;
    }
}
