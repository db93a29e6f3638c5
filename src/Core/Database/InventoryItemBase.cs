/*
 * Abstract base that adds an inventory icon, a display name and a multiline description to the
 * type and id fields of ItemContainerBase.
 */
using UnityEngine;

namespace Core.Database
{
    public abstract class InventoryItemBase : ItemContainerBase
    {
        [Header("Inventory settings")]
        [SerializeField] private Sprite _inventoryIcon;

        [SerializeField] private string _name;

        [SerializeField, Multiline] private string _description;

        protected InventoryItemBase() { }

        public Sprite InventoryIcon => _inventoryIcon;

        public string Description => _description;

        public string Name => _name;
    }
}
