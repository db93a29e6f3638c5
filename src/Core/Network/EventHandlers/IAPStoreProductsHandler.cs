/*
 * Handles EventCode.UpdateIAPStorePriceInfo: the base class deserializes the bytes into
 * IAPStorePriceInfoContainer and passes the result to the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Shop;

namespace Core.Network.EventHandlers
{
    public sealed class IAPStoreProductsHandler : EventHandlerBase<IAPStorePriceInfoContainer>
    {
        public IAPStoreProductsHandler(Action<IAPStorePriceInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateIAPStorePriceInfo;
    }
}
