using System;
using GameCommonLibrary.MessagePackContent.Shop;
using UnityEngine.Purchasing;

namespace Core.IAP
{
    public interface IPurchaseManager
    {
        event Action<Product> OnPurchaseFinishedEvent;

        void Purchase(string productId);

        /// <summary>
        /// Call this before Purchase; Unity IAP can only buy products it was initialized with.
        /// </summary>
        void InitializePurchasing(IAPProductInfo[] products);
    }
}
