/*
 * Creatable data asset describing a bullet by caliber type and damage multiplier. WeaponData
 * references one as its ammo, and BulletItem returns it for lookup by asset.
 */
using UnityEngine;

namespace Core.Inventory.Data
{
    [CreateAssetMenu(fileName = "BulletData", menuName = "Database/Weapon/Bullet")]
    public class BulletData : Database.DataContainerBase
    {
        [SerializeField] private BulletType _caliberType;
        [SerializeField] private float      _damageMultiplier;

        public BulletType CaliberType => _caliberType;
        public float      DamageMultiplier => _damageMultiplier;
    }
}
