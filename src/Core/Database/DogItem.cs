/*
 * Inventory entry pairing a dog prefab with its CreatureData config. DataContainer returns that
 * config, which ItemDatabase.GetItemId compares against to find the dog's ItemId.
 */
using UnityEngine;
using FPS;

namespace Core.Database
{
    [System.Serializable]
    public class DogItem : InventoryItemBase
    {
        [Header("Zombie settings")]
        [SerializeField] private FPS.Dog   _dogPrefab;
        [SerializeField] private CreatureData _dogConfig;

        public Dog DogPrefab => _dogPrefab;
        public CreatureData DogData => _dogConfig;

        public override DataContainerBase DataContainer() => _dogConfig;
    }
}
