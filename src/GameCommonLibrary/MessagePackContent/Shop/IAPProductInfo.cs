/*
 * Describes one in-app purchase product: an id, a price, how many items it grants, its product ids
 * on the two stores and its type. It is packed as a six-element MessagePack array in Key order.
 */
using GameCommonLibrary.MessagePackContent.User.Character;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct IAPProductInfo
    {
        [Key(0)] public readonly string ProductId;
        /// <summary>
        /// A double holding a plain floating-point amount; this struct carries no currency
        /// alongside it.
        /// </summary>
        [Key(1)] public readonly double Price;
        [Key(2)] public readonly int ItemsCount;
        [Key(3)] public readonly string GooglePlayId;
        [Key(4)] public readonly string AppStoreId;
        [Key(5)] public readonly IAPProductType ProductType;
        
        [SerializationConstructor]
        public IAPProductInfo(string productId, double price, int itemsCount, string googlePlayId, string appStoreId, IAPProductType productType)
        {
            ProductId = productId;
            Price = price;
            ItemsCount = itemsCount;
            GooglePlayId = googlePlayId;
            AppStoreId = appStoreId;
            ProductType = productType;
        }
    }
}
