/*
 * Sends OperationCode.CureYorself with the medical item's ItemId as payload; here the bool
 * callback is required.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Network.Messages
{
    public class UseMedicalItemRequest : RequestBase<ItemId, bool>
    {
        public UseMedicalItemRequest(ItemId itemId, Action<bool> responseCallback) : base(itemId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.CureYorself;
    }
}
