/*
 * Groups three shop requests. The product query sends no payload and expects a
 * ProductInfoContainer-typed callback. The purchase sends ShopModelInfo with a PurchaseInfo-typed
 * callback, and the in-app purchase sends a product id string with an optional bool callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Shop;

namespace Core.Network.Messages
{
    public sealed class GetProductContainerRequest : RequestBase<ProductInfoContainer>
    {
        public GetProductContainerRequest(Action<ProductInfoContainer> callback) : base(callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.ShowProductInfo;
    }
    
    public sealed class ProductPurchaseRequest: RequestBase<ShopModelInfo, PurchaseInfo>
    {
        public ProductPurchaseRequest(ShopModelInfo purchaseInfo, Action<PurchaseInfo> callback) 
            : base(purchaseInfo, callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.MakePurchase;
    }
    
    /// <summary>
    /// Only this shop request lets the callback be omitted, in which case null is passed to
    /// RequestBase.
    /// </summary>
    public sealed class PurchaseIapProductRequest : RequestBase<string, bool>
    {
        public PurchaseIapProductRequest(string productId, Action<bool> callback = null) : base(productId, callback)
        {
        }

        public override OperationCode RequestCode => OperationCode.IAPStorePurchase;
    }
}
