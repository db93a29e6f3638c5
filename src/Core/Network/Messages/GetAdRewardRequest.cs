/*
 * Sends OperationCode.AdvertisingAward with no payload; only the optional bool callback,
 * defaulting to null, is passed on.
 */
using System;

namespace Core.Network.Messages
{
    public sealed class GetAdRewardRequest : RequestBase<bool>
    {
        public GetAdRewardRequest(Action<bool> responseCallback = null) : base(responseCallback)
        {
        }

        public override GameCommonLibrary.DataProtocolCode.OperationCode RequestCode =>
            GameCommonLibrary.DataProtocolCode.OperationCode.AdvertisingAward;
    }
}
