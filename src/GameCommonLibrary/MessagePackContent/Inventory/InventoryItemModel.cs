/*
 * Describes one inventory entry: which item it is, how many there are, and its state. It is an
 * immutable MessagePack struct, and its Key indices 0 to 2 set the array order that
 * InventoryItemModelFormatter writes and reads.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Inventory
{
    [MessagePackObject]
    public struct InventoryItemModel
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ItemId;
        [Key(1)] public readonly int InventoryItemCount;
        [Key(2)] public readonly InventoryItemState InventoryItemState;

        [SerializationConstructor]
        public InventoryItemModel(GameCommonLibrary.MessagePackContent.Item.ItemId itemId, int inventoryItemCount, InventoryItemState inventoryItemState)
        {
            ItemId = itemId;
            InventoryItemCount = inventoryItemCount;
            InventoryItemState = inventoryItemState;
        }

        /// <summary>
        /// Text for logs. The item part reuses ItemId.ToString, so it prints both the item type and
        /// the concrete id.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ItemSubType: {0} InventoryItemCount: {1} ObjectState: {2}", ItemId.ToString(),
                InventoryItemCount, InventoryItemState);
        }
    }
}
