/*
 * Creatable asset that adds a BulletData reference to the type and id it inherits from
 * ItemSettingsBase.
 */
using Core.Inventory.Data;

using UnityEngine;

namespace Core.Configs
{
    [CreateAssetMenu(fileName = "NewBulletItemSettings", menuName = "Data/Inventory/Bullet/BulletItemSettings")]
    public class BulletItemSettings : ItemSettingsBase
    {
        [SerializeField] private BulletData _data;

        public BulletData BulletData => _data;
    }
}
