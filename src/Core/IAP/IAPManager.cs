using System;
using Core.Logging;
#if !DEVELOPMENT_VERSION
using UnityEngine.Purchasing;
using GameCommonLibrary.MessagePackContent.Shop;
using IAPProductInfo = GameCommonLibrary.MessagePackContent.Shop.IAPProductInfo;

namespace Core.IAP
{
    public sealed class IAPManager : IPurchaseManager, IStoreListener
    {
        private static IStoreController _storeController;
        private static IExtensionProvider _storeExtensionProvider;
        
        public event Action<Product> OnPurchaseFinishedEvent;

        private bool IsInitialized 
        {
            get { return _storeController != null && _storeExtensionProvider != null; }
        }

        public void InitializePurchasing(IAPProductInfo[] products)
        {
	        if (IsInitialized)
		        return;
				
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (IAPProductInfo product in products)
			{
				IDs ids = new IDs
				{
					{
						product.GooglePlayId,
						"GooglePlay"
					},
					{
						product.AppStoreId,
						"AppleAppStore"
					}
				};

				builder.AddProduct(product.ProductId, (ProductType) product.ProductType, ids);
			}
			UnityPurchasing.Initialize(this, builder);
        }

        public void Purchase(string productId)
        {
            try
            {
                if (IsInitialized)
                {
                    Product product = _storeController.products.WithID(productId);

                    if (product != null && product.availableToPurchase)
                    {			
                        UniLogger.Log(UniLogCategory.IAP,string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        _storeController.InitiatePurchase(product);
                    }
                    else
                    {
                        UniLogger.LogError(UniLogCategory.IAP,"BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    UniLogger.LogError(UniLogCategory.IAP,"BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                UniLogger.LogError(UniLogCategory.IAP,"BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            UniLogger.LogError(UniLogCategory.IAP,"OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            UnityEngine.Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            
            // send action
            var del = OnPurchaseFinishedEvent;
            if (del != null) del(args.purchasedProduct);
            
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            UniLogger.LogError(UniLogCategory.IAP,string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            UnityEngine.Debug.Log("OnInitialized");
            _storeController = controller;
            _storeExtensionProvider = extensions;
        }
    }
}
#endif
