/*
 * ScriptableObject that holds every item entry in per-category arrays and offers two lookups.
 * GetItem resolves an ItemId through a dictionary filled from all ten arrays on the first call.
 * GetItemId instead scans the one array that DefineItemsSector picks, looking for the entry whose
 * DataContainer() is a given asset. Unity does not serialize the readonly dictionary, so it starts
 * empty each session and lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Core.Logging;

using GameCommonLibrary.MessagePackContent.Item;

using UnityEngine;

namespace Core.Database
{
    [CreateAssetMenu(fileName = "ItemDatabase", menuName = "Database/ItemDatabase")]
    public class ItemDatabase : ScriptableObject
    {
        [Header("Fps Weapon items")]
        [SerializeField] private FpsWeaponItem[] _fpsWeaponItems;
        [Header("Bullet items")]
        [SerializeField] private BulletItem[] _bulletItems;
        [Header("Zombie items")]
        [SerializeField] private CreatureItem[] _zombieItems;
        [Header("User items")]
        [SerializeField] private UserItem[]   _userItems;
        [Header("Dog items")]
        [SerializeField] private DogItem[]    _dogItems;
        [Header("Animal items")]
        [SerializeField] private CreatureItem[] _animalItems;
        [Header("Recovery items")]
        [SerializeField] private InventoryItem[] _recoveryItems;
        [Header("Food items")]
        [SerializeField] private InventoryItem[] _foodItems;
        [Header("Ammo pack items")]
        [SerializeField] private InventoryItem[] _ammoPacks;
        [Header("Medical items")]
        [SerializeField] private InventoryItem[] _medicalItems;
        
        /// <summary>
        /// Keyed by ItemID across all arrays, so any two entries with the same type and concrete id
        /// collide, even in different arrays, and only the first one added is kept.
        /// </summary>
        private readonly Dictionary<ItemId, ItemContainerBase> _cachedItems = new Dictionary<ItemId, ItemContainerBase>();

        public T GetItem<T>(ItemId id) where T : ItemContainerBase
        {
            // The cache is filled on the first call. While it holds nothing, for example when
            // every array is empty, each call scans the arrays again.
            if(!_cachedItems.Any()) CacheItems();

            // A hit is cast to T, so asking for the wrong subclass, such as GetItem<BulletItem>
            // with a weapon's id, throws InvalidCastException instead of returning null.
            if (_cachedItems.TryGetValue(id, out ItemContainerBase item))
                return (T) item;

            UniLogger.LogError(UniLogCategory.Database, 
                               $"Item config with ItemId {id} not found");
            // A miss is logged under the Database category and returns null, so callers must check
            // the result.
            return null;
        }
        
        public ItemId GetItemId(DataContainerBase data, ItemType type)
        {
            ItemContainerBase[] items = DefineItemsSector(type);

            // Linear scan in array order; the first entry whose data asset equals data wins.
            for (int i = 0; i < items.Length; i++)
            {
                UniLogger.Log(items[i].DataContainer());
                // Uses Unity's object equality. In the Recovery, Food, AmmoPack and Medical arrays
                // every entry returns null here, so a null data matches the first entry of those
                // arrays.
                if (items[i].DataContainer() == data)
                {
                    return items[i].ItemID;
                }
            }
            
            // On no match this returns default(ItemId).
            Debug.Log("Can't find item! " + data);
            return default;
        }

        /// <summary>
        /// Maps an ItemType to its backing array. Zombie and Animal both hold CreatureItem entries,
        /// but in separate arrays. Any type not listed returns null.
        /// </summary>
        private ItemContainerBase[] DefineItemsSector(ItemType type)
        {
            switch (type)
            {
                case ItemType.Weapon:
                    return _fpsWeaponItems;
                case ItemType.Ammo:
                    return _bulletItems;
                case ItemType.Zombie:
                    return _zombieItems;
                case ItemType.User:
                    return _userItems;
                case ItemType.Animal:
                    return _animalItems;
                case ItemType.Dog:
                    return _dogItems;
                case ItemType.Recovery:
                    return _recoveryItems;
                case ItemType.Food:
                    return _foodItems;
                case ItemType.AmmoPack:
                    return _ammoPacks;
                case ItemType.Medical:
                    return _medicalItems;
                default:
                    return null;
            }
        }

        private void CacheItems()
        {
            CacheItemArray(_fpsWeaponItems);
            CacheItemArray(_bulletItems);
            CacheItemArray(_zombieItems);
            CacheItemArray(_userItems);
            CacheItemArray(_animalItems);
            CacheItemArray(_dogItems);
            CacheItemArray(_recoveryItems);
            CacheItemArray(_foodItems);
            CacheItemArray(_ammoPacks);
            CacheItemArray(_medicalItems);
        }

        /// <summary>
        /// Adds each entry under its ItemID. Dictionary.Add throws on a duplicate key, and the
        /// catch logs it and moves on, so the earlier entry stays. For example, two weapon entries
        /// with concrete id 5 leave only the first one in the array.
        /// </summary>
        private void CacheItemArray(ItemContainerBase[] itemArray)
        {
            foreach (ItemContainerBase item in itemArray)
            {
                try
                {
                    _cachedItems.Add(item.ItemID, item);
                }
                catch (Exception ex)
                {
                    UniLogger.LogErrorFormat(UniLogCategory.Database, 
                                             "Can't add item to cached dictionary. Element with ItemId {0} already exists in dictionary.", 
                                             item.ItemID);
                    UniLogger.LogException(ex);
                }
            }
        }
    }
}
