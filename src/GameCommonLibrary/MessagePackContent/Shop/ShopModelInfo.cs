/*
 * MessagePack payload that pairs an ItemId (key 0) with an inventory item count (key 1) for the
 * shop.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct ShopModelInfo
    {
        [Key(0)] public readonly ItemId ItemId;
        [Key(1)] public readonly int InventoryItemCount;

        [SerializationConstructor]
        public ShopModelInfo(ItemId itemId, int inventoryItemCount)
        {
            ItemId = itemId;
            InventoryItemCount = inventoryItemCount;
        }

        public override string ToString()
        {
            // Example: ItemId X with a count of 3 gives "ItemId: X InventoryItemCount: 3 ",
            // including the trailing space.
            return $"ItemId: {ItemId} InventoryItemCount: {InventoryItemCount} ";
        }
    }
}
