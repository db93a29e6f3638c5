/*
 * Immutable pair of an item id and a count, set once through the constructor.
 */
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Data
{
    public class DroppedLootData
    {
        public readonly ItemId Id;
        public readonly int Count;
        
        public DroppedLootData(ItemId id, int count)
        {
            Id = id;
            Count = count;
        }
    }
}
