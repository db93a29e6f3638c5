/*
 * Inventory entry for a first-person weapon, holding separate male and female weapon prefabs, its
 * WeaponData asset and a world prefab.
 */
using Core.Inventory.Data;

using FPS;

using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class FpsWeaponItem : InventoryItemBase
    {
        [Header("Weapon settings")]
        [SerializeField] private Weapon     _maleWeaponPrefab;
        [SerializeField] private Weapon     _femaleWeaponPrefab;
        [SerializeField] private WeaponData _weaponData;
        [SerializeField] private GameObject _worldItemPrefab;

        public Weapon     MaleWeaponPrefab => _maleWeaponPrefab;
        public Weapon     FemaleWeaponPrefab => _femaleWeaponPrefab;
        public WeaponData WeaponData => _weaponData;
        public GameObject WorldItemPrefab => _worldItemPrefab;

        /// <summary>
        /// Returning the WeaponData lets ItemDatabase.GetItemId with ItemType.Weapon find this
        /// entry by that asset. If two entries share one WeaponData, the one earlier in the array
        /// wins.
        /// </summary>
        public override DataContainerBase DataContainer() => _weaponData;
    }
}
