/*
 * Sends OperationCode.Rating with a RangeRating payload that gives the requested range; the
 * callback is typed for UserRatingInfoContainer.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Rating;

namespace Core.Network.Messages
{
    public sealed class GetPlayersRatingRequest : RequestBase<RangeRating, UserRatingInfoContainer>
    {
        public GetPlayersRatingRequest(RangeRating rangeRating, Action<UserRatingInfoContainer> callback) 
            : base(rangeRating, callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.Rating;
    }
}
