/*
 * Byte states for a change to an inventory item: entered, updated or removed.
 */
namespace GameCommonLibrary.MessagePackContent.Inventory
{
    public enum InventoryItemState : byte
    {
        Entered = 0,

        Update = 1,

        Removed = 2
    }
}
