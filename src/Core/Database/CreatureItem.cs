/*
 * World-map database entry holding a creature prefab and its CreatureData. ItemDatabase keeps
 * these in both its zombie and animal arrays, and DataContainer exposes the data for lookup by
 * asset.
 */
using FPS;

using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class CreatureItem : WorldMapItemBase
    {
        [Header("Zombie settings")]
        [SerializeField] private Creature       _creatcherPrefab;
        [SerializeField] private CreatureData _creatcherData;

        public Creature       CreaturePrefab => _creatcherPrefab;
        public CreatureData CreatcherData => _creatcherData;

        public override DataContainerBase DataContainer() => _creatcherData;
    }
}
