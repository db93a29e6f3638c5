/*
 * Inventory entry with no data asset of its own, so its DataContainer returns null.
 */
namespace Core.Database
{
    [System.Serializable]
    public class RecoveryItem : InventoryItemBase
    {
        public override DataContainerBase DataContainer() => null;
    }
}
