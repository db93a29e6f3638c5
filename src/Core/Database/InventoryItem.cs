/*
 * Generic inventory entry that holds only a world prefab.
 */
using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class InventoryItem : InventoryItemBase
    {
        [SerializeField] private GameObject _worldItemPrefab;

        public GameObject WorldItemPrefab => _worldItemPrefab;

        /// <summary>
        /// Every entry of this kind returns null here, so GetItemId cannot tell them apart by data;
        /// look them up by ItemId instead.
        /// </summary>
        public override DataContainerBase DataContainer() => null;
    }
}
