/*
 * Identifies an item by a type plus a number within that type. It has value equality, so equal ids
 * compare true with == and != and can serve as dictionary keys. ItemInfo wraps one such id with an
 * in-use flag.
 */
using System;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Item
{
    [MessagePackObject]
    public struct ItemId : IEquatable<ItemId>
    {
        [Key(0)] public readonly ItemType ItemType;
        [Key(1)] public readonly uint ConcreteId;

        [SerializationConstructor]
        public ItemId(ItemType itemType, uint concreteId)
        {
            ItemType = itemType;
            ConcreteId = concreteId;
        }

        public override string ToString()
        {
            return string.Format("ItemType: {0}, ConcreteId: {1}", ItemType, ConcreteId);
        }

        public bool Equals(ItemId other)
        {
            return ItemType == other.ItemType && ConcreteId == other.ConcreteId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is ItemId && Equals((ItemId) obj);
        }

        public override int GetHashCode()
        {
            // Example: a type whose value is 2 with ConcreteId 5 gives 2 * 397 = 794, then 794 ^ 5
            // = 799. unchecked makes a ConcreteId above int.MaxValue wrap to a negative int
            // instead of throwing in a checked context.
            unchecked
            {
                return ((byte) ItemType * 397) ^ (int) ConcreteId;
            }
        }

        public static bool operator ==(ItemId c1, ItemId c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(ItemId c1, ItemId c2)
        {
            return !c1.Equals(c2);
        }
    }

    [MessagePackObject]
    public struct ItemInfo
    {
        [Key(0)] public readonly ItemId ItemId;
        [Key(1)] public readonly bool InUse;

        [SerializationConstructor]
        public ItemInfo(ItemId itemId, bool inUse)
        {
            ItemId = itemId;
            InUse = inUse;
        }
    }
}
