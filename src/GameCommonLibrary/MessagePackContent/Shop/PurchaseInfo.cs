/*
 * MessagePack payload that carries a single PurchaseState value under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct PurchaseInfo
    {
        [Key(0)] public readonly PurchaseState PurchaseState;

        [SerializationConstructor]
        public PurchaseInfo(PurchaseState purchaseState)
        {
            PurchaseState = purchaseState;
        }
    }
}
