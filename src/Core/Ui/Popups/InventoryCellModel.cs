/*
 * Immutable pairing of a client item, its item config and an equipped flag, which a cell displays
 * and hands on when clicked.
 */
using Core.Database;

namespace Core.Ui.Popups
{
    public class InventoryCellModel
    {
        public readonly ClientItem ClientItem;
        public readonly InventoryItemBase ItemConfig;
        public readonly bool IsEquipped;

        public InventoryCellModel(ClientItem clientItem, InventoryItemBase itemConfig, bool isEquipped = false)
        {
            ClientItem = clientItem;
            ItemConfig = itemConfig;
            IsEquipped = isEquipped;
        }

        /// <summary>
        /// Read from ClientItem on each access, so it follows that item's current count.
        /// </summary>
        public int Count => ClientItem.Count;
    }
}
