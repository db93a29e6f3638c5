using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    /// <summary>
    /// The argument is the world item's Guid, sent with the PickUpItem code.
    /// </summary>
    public sealed class CollectItemRequest : RequestBase<Guid, bool>
    {
        public CollectItemRequest(Guid itemId, Action<bool> responseCallback) : base(itemId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.PickUpItem;
    }
}
