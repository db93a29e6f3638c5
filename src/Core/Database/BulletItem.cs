/*
 * Inventory database entry for a bullet. DataContainer returns its BulletData, which lets
 * ItemDatabase.GetItemId map that asset back to this entry's id.
 */
using Core.Inventory.Data;

using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class BulletItem : InventoryItemBase
    {
        [Header("Bullet settings")]
        [SerializeField] private BulletData _bulletData;

        public BulletData BulletData => _bulletData;

        public override DataContainerBase DataContainer() => _bulletData;
    }
}
