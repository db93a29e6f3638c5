/*
 * Holds the map marker textures as an editor-made asset. Each entry pairs a texture with an
 * alignment and a scale. Fixed entries serve the default, player, friend and party member markers,
 * and item types get their own entries, which GetTexture looks up and which fall back to the
 * default entry when a type has none.
 */
using System;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;

namespace Core.Database
{
    [Serializable]
    public class TextureContainer
    {
        [SerializeField] 
        private Texture2D _texture;
        /// <summary>
        /// Unless set in the inspector, a container is centred and drawn at a quarter of its scale.
        /// </summary>
        [SerializeField] 
        private OnlineMapsAlign _align = OnlineMapsAlign.Center;
        [SerializeField] 
        private float _scale = 0.25f;
            
        public Texture2D Texture => _texture;
        public OnlineMapsAlign Align => _align;
        public float Scale => _scale;
    }

    [Serializable]
    public class TypeTextureContainer : TextureContainer
    {
        [SerializeField] 
        private ItemType _itemType;

        public ItemType ItemType => _itemType;
    }

    [CreateAssetMenu(fileName = "TextureDatabase", menuName = "Database/TextureDatabase", order = 6)]
    public class TextureDatabase : ScriptableObject
    {
        [SerializeField]
        private TextureContainer _defaultTexture;
        [SerializeField]
        private TextureContainer _playerTexture;
        [SerializeField]
        private TextureContainer _friendTexture;
        [SerializeField]
        private TextureContainer _partyMemberTexture;
        [SerializeField]
        private TypeTextureContainer[] _textureConfigurations;
        
        public TextureContainer DefaultTexture => _defaultTexture;
        public TextureContainer PlayerMarkerTexture => _playerTexture;
        public TextureContainer FriendMarkerTexture => _friendTexture;
        public TextureContainer PartyMemberMarkerTexture => _partyMemberTexture;

        /// <summary>
        /// Scans the array in order, so when two entries share a type the first one wins. A type
        /// with no entry logs an error and gets DefaultTexture instead of null.
        /// </summary>
        public TextureContainer GetTexture(ItemType type)
        {
            for (var i = 0; i < _textureConfigurations.Length; i++)
            {
                if (type == _textureConfigurations[i].ItemType)
                {
                    return _textureConfigurations[i];
                }
            }

            UniLogger.LogError(UniLogCategory.Common, $"Texture of type {type} not found.");
            return DefaultTexture;
        }
    }
}
