/*
 * Abstract base that adds a map texture, exposed as MapIcon, to entries shown on the world map.
 */
using UnityEngine;

namespace Core.Database
{
    public abstract class WorldMapItemBase : ItemContainerBase
    {
        [Header("World map settings")]
        [SerializeField] private Texture2D _mapTexture;

        protected WorldMapItemBase()
        {
        }

        public Texture2D MapIcon => _mapTexture;
    }
}
