using System;
using GameCommonLibrary.MessagePackContent.Shop;
using UnityEngine.Purchasing;
using IAPProductInfo = GameCommonLibrary.MessagePackContent.Shop.IAPProductInfo;

namespace Core.IAP 
{
    public interface IPurchaseManager
    {
        event Action<Product> OnPurchaseFinishedEvent;

        void Purchase(string productId);

        void InitializePurchasing(IAPProductInfo[] products);
    }
}
