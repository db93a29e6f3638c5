/*
 * Looks up ModelItem entries by ItemId through a lazily filled cache, in the same way as
 * ItemDatabase. The first GetItem call fills a dictionary from _weaponModels, and duplicate ids
 * are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Core.Logging;

using GameCommonLibrary.MessagePackContent.Item;

using UnityEngine;

namespace Core.Database
{
    [CreateAssetMenu(fileName = "ModelDatabase", menuName = "Database/ModelDatabase")]
    public class ModelDatabase : ScriptableObject
    {
        [Header("Fps Weapon items")]
        [SerializeField] private ModelItem[] _weaponModels;
        
        private readonly Dictionary<ItemId, ItemContainerBase> _cachedItems = new Dictionary<ItemId, ItemContainerBase>();

        public T GetItem<T>(ItemId id) where T : ItemContainerBase
        {
            // While the dictionary is empty, each call rescans _weaponModels, so an empty array
            // makes every lookup log a miss.
            if(!_cachedItems.Any()) CacheItems();

            if (_cachedItems.TryGetValue(id, out ItemContainerBase item))
                return (T) item;

            UniLogger.LogError(UniLogCategory.Database, 
                               $"Item config with ItemId {id} not found");
            return null;
        }

        private void CacheItems()
        {
            CacheItemArray(_weaponModels);
        }

        private void CacheItemArray(ItemContainerBase[] itemArray)
        {
            foreach (ItemContainerBase item in itemArray)
            {
                try
                {
                    // A second model with the same type and concrete id makes Add throw; the first
                    // one stays in the cache.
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
