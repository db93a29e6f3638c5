using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    /// <summary>
    /// The argument is named foodItemId, but it is a Guid sent with the PickUpItem code.
    /// </summary>
    public sealed class CollectItemRequest : RequestBase<Guid, bool>
    {
        public CollectItemRequest(Guid foodItemId, Action<bool> responseCallback) : base(foodItemId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.PickUpItem;
    }
}
