/*
 * Sends OperationCode.SubItemFromInventory with a NetworkItemModelInfo payload. It mirrors
 * AddInventoryItemRequest, but its bool callback is optional.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;

namespace Core.Network.Messages
{
    
    public class SubInventoryItemRequest : RequestBase<NetworkItemModelInfo, bool>
    {
        public SubInventoryItemRequest(NetworkItemModelInfo data, Action<bool> responseCallback = null) 
            : base(data, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.SubItemFromInventory;
    }
}
