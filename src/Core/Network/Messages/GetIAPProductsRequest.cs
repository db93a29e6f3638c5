/*
 * Sends OperationCode.IAPStorePriceInfo with no payload; only the optional bool callback is passed
 * on.
 */
using System;

namespace Core.Network.Messages
{
    public sealed class GetIAPProductsRequest : RequestBase<bool>
    {
        public GetIAPProductsRequest(Action<bool> callback = null) : base(callback)
        {
        }

        public override GameCommonLibrary.DataProtocolCode.OperationCode RequestCode =>
            GameCommonLibrary.DataProtocolCode.OperationCode.IAPStorePriceInfo;
    }
}
