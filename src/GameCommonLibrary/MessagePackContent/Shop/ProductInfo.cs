/*
 * Prices one item for the shop with an item id and an integer price. MessagePack serializes it as
 * a two-element array in Key order.
 */
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Character;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct ProductInfo
    {
        [Key(0)] public readonly ItemId ItemId;
        [Key(1)] public readonly int ProductPrice;

        [SerializationConstructor]
        public ProductInfo(ItemId itemId, int productPrice)
        {
            ItemId = itemId;
            ProductPrice = productPrice;
        }
    }
}
