/*
 * ScriptableObject base that stores an item's type and numeric id as serialized fields.
 */
using GameCommonLibrary.MessagePackContent.Item;

using UnityEngine;

namespace Core.Configs
{
    public class ItemSettingsBase : ScriptableObject
    {
        [SerializeField] private ItemType _itemType;
        [SerializeField] private uint     _id;
        
        public ItemType                   ItemType => _itemType;
        public uint                       ID => _id;
        /// <summary>
        /// Builds a new ItemId from the two serialized fields on every read, so editing either
        /// field in the asset changes what this returns.
        /// </summary>
        public GameCommonLibrary.MessagePackContent.Item.ItemId ItemId => new GameCommonLibrary.MessagePackContent.Item.ItemId(_itemType, _id);
    }
}
