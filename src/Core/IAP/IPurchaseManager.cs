/*
 * Contract for the store purchase service: register products with InitializePurchasing, start a
 * buy with Purchase, and receive completed products through OnPurchaseFinishedEvent.
 */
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
