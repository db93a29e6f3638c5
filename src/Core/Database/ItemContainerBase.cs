/*
 * Abstract serializable base for every database entry; it stores a type and a concrete id.
 */
using GameCommonLibrary.MessagePackContent.Item;

using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public abstract class ItemContainerBase
    {
        [Header("Base item configuration")]
        [SerializeField] private uint     _concreteID;
        [SerializeField] private ItemType _itemType;

        public uint                    ConcreteID => _concreteID;
        public ItemType                ItemType => _itemType;
        /// <summary>
        /// A new ItemId is built from both fields on each read, and ItemDatabase uses it as its
        /// cache key.
        /// </summary>
        public ItemId                  ItemID => new ItemId(_itemType, _concreteID);
        /// <summary>
        /// Subclasses return their data asset or null, and GetItemId matches on this value.
        /// </summary>
        public abstract DataContainerBase DataContainer();
    }
}
