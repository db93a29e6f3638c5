/*
 * Loads the shop catalogue from the server and connects it to in-app store purchases.
 * Initialization registers a handler for IAP product updates, requests both the product container
 * and the IAP products, then keeps the coroutine running until the product container callback has
 * run; it does not wait for the IAP products. IAP product lists are handed to the purchase manager
 * first and then published through InAppProducts. In-game purchases go to the server as requests,
 * while completed store purchases are re-raised as OnProductPurchasedEvent.
 */
using System;
using System.Collections;
using System.Linq;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Shop;
using UnityEngine.Purchasing;
using UniRx;

namespace Core.Data
{
    public sealed class StoreDataContext : DataContextBase
    {
        private readonly PhotonService _photonService;
        private readonly IAP.IPurchaseManager _purchaseManager;
        private readonly ReactiveProperty<ProductInfo[]> _products = new ReactiveProperty<ProductInfo[]>();
        private readonly ReactiveProperty<IAPProductInfo[]> _inAppProducts = new ReactiveProperty<IAPProductInfo[]>();

        public event Action<Product> OnProductPurchasedEvent;

        public StoreDataContext(PhotonService photon, IAP.IPurchaseManager purchaseManager)
        {
            _photonService = photon;
            _purchaseManager = purchaseManager;
            // Store purchases that finish later are routed through OnPurchaseProduct to this
            // class's own event.
            _purchaseManager.OnPurchaseFinishedEvent += OnPurchaseProduct;
        }

        public ReactiveProperty<ProductInfo[]> Products
        {
            get { return _products; }
        }

        public ReactiveProperty<IAPProductInfo[]> InAppProducts
        {
            get { return _inAppProducts; }
        }

        private bool _isInitialized;

        protected override IEnumerator OnInitializeProcess()
        {
            Action<ProductInfoContainer> callback = productContainer =>
                {
                    SetProductInfoContainer(productContainer);
                    // The flag is set after the products are published, so subscribers already
                    // hold the catalogue when initialization ends.
                    _isInitialized = true;
                };
            var handler = new IAPStoreProductsHandler(OnUpdateIAPProducts);
            _photonService.RegisterEventHandler(handler);

            _photonService.SendReliableRequest(new GetProductContainerRequest(callback));
            // Sent with no callback, so IAP products reach this class only through the handler
            // registered above.
            _photonService.SendReliableRequest(new GetIAPProductsRequest(null));
            // Yields once per frame with no timeout, so initialization ends only when the product
            // container response arrives.
            while (!_isInitialized)
                yield return null;
        }

        public void PurchaseProduct(ItemId productId, int itemsCount, Action<PurchaseInfo> callback)
        {
            var shopModelInfo = new ShopModelInfo(productId, itemsCount);
            var request = new ProductPurchaseRequest(shopModelInfo, callback);
            _photonService.SendReliableRequest(request);
        }

        public void PurchaseIAPProduct(string productId)
        {
            _purchaseManager.Purchase(productId);
        }

        /// <summary>
        /// Set Product info for model and display.
        /// </summary>
        private void SetProductInfoContainer(ProductInfoContainer productContainer)
        {
            // Forced notify fires subscribers even when the new array equals the current value.
            _products.SetValueAndForceNotify(productContainer.ProductInfos);
        }

        private void OnUpdateIAPProducts(IAPStorePriceInfoContainer container)
        {
            IAPProductInfo[] products = container.SuperShopPriceDictionary.Values.ToArray();
            // IAPManager.InitializePurchasing returns early once it is initialized, so later
            // updates only refresh InAppProducts.
            _purchaseManager.InitializePurchasing(products);
            _inAppProducts.SetValueAndForceNotify(products);
        }

        private void OnPurchaseProduct(Product product)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot cause
            // a null invoke.
            var del = OnProductPurchasedEvent;
            if (del != null) del(product);
        }
    }
}
