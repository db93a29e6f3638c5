/*
 * Model entry pairing a weapon prefab with an arguments string. It has no data asset, so it can
 * only be found through ModelDatabase.GetItem by ItemId.
 */
using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class ModelItem : ItemContainerBase
    {
        [Header("Weapon settings")]
        [SerializeField] private GameObject _weaponPrefab;
        [SerializeField] private string     _arguments;

        public GameObject WeaponPrefab => _weaponPrefab;
        public string     Arguments => _arguments;

        public override DataContainerBase DataContainer() => null;
    }
}
