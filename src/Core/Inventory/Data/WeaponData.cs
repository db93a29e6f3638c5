/*
 * Creatable asset holding a weapon's firing, magazine, ammo, sound and reload settings. Everything
 * is read-only except the ammo, which SetAmmo can replace. FpsWeaponItem returns this asset so the
 * weapon's ItemId can be found from it.
 */
using UnityEngine;

namespace Core.Inventory.Data
{
    [CreateAssetMenu(fileName = "WeaponData", menuName = "Database/Weapon/Weapon")]
    public class WeaponData : Database.DataContainerBase
    {
        [Header("Weapon Config")]
        [SerializeField] private int   _damage;
        [SerializeField] private float _fireCooldown;
        [SerializeField] private bool  _autoFire;
        [SerializeField] private bool  _partialReload;
        [SerializeField] private int   _magazineCapacity;
        [SerializeField] private int   _bulletPerShoot;

        /// <summary>
        /// Range limits only the inspector slider to 0 to 1; nothing in this class clamps the value
        /// when it is read.
        /// </summary>
        [Range(0f, 1f)]
        [SerializeField] private float _bulletSpread;

        [Header("Ammo Config")]
        [SerializeField] private BulletData _ammo;

        [Header("Sound Config")]
        [SerializeField] private AudioClip _shootSound;
        [SerializeField] private AudioClip _emptyMagSound;

        /// <summary>
        /// Holds one time for non-partial reloads plus start, loop, end and shift values for
        /// partial reloads. The class only stores these values and does no timing itself.
        /// </summary>
        [Header("Reload config")]
        [SerializeField] private float _nonPartialReloadTime;
        [SerializeField] private float _partialReloadStartTime;
        [SerializeField] private float _partialReloadLoopTime;
        [SerializeField] private float _partialReloadEndTime;
        [SerializeField] private float _partialReloadShift;

        public int   Damage => _damage;
        public float FireCooldown => _fireCooldown;
        public float NonPartialReloadTime => _nonPartialReloadTime;
        public float PartialReloadStartTime => _partialReloadStartTime;
        public float PartialReloadLoopTime => _partialReloadLoopTime;
        public float PartialReloadEndTime => _partialReloadEndTime;
        public float PartialReloadShift => _partialReloadShift;
        public bool  AutoFire => _autoFire;
        public bool  PartialReload => _partialReload;
        public int   MagazineCapacity => _magazineCapacity;
        public int   BulletPerShoot => _bulletPerShoot;
        public float BulletSpread => _bulletSpread;
        public BulletData Ammo => _ammo;
        public AudioClip ShootSound => _shootSound;
        public AudioClip EmptyMagSound => _emptyMagSound;

        /// <summary>
        /// Replaces the ammo reference on the asset itself, so every holder of this WeaponData sees
        /// the new BulletData. In the editor, changes made to an asset during play mode remain
        /// after play stops.
        /// </summary>
        public void SetAmmo(BulletData ammo) => _ammo = ammo;
    }
}
