/*
 * Sends OperationCode.FeedPeople with the food item's ItemId as payload; here the bool callback is
 * a required argument.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Network.Messages
{
    public sealed class FeedPeopleRequest : RequestBase<ItemId, bool>
    {
        public FeedPeopleRequest(ItemId foodItemId, Action<bool> responseCallback) : base(foodItemId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.FeedPeople;
    }
}
