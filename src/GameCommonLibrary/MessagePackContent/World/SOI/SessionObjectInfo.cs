/*
 * Identifies one object in a session by its session id and ItemId, under keys 0 and 1. It
 * implements value equality and hashing over both fields, so it can serve as a dictionary key or
 * be compared across messages.
 */
using System;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.SOI
{
    [MessagePackObject]
    public struct SessionObjectInfo : IEquatable<SessionObjectInfo>
    {
        [Key(0)] public readonly Guid SessionId;
        [Key(1)] public readonly ItemId ItemId;

        [SerializationConstructor]
        public SessionObjectInfo(Guid sessionId, ItemId itemId)
        {
            SessionId = sessionId;
            // Rebuilds the ItemId from its ItemType and ConcreteId instead of storing the argument
            // directly.
            ItemId = new ItemId(itemId.ItemType, itemId.ConcreteId);
        }

        public bool Equals(SessionObjectInfo other)
        {
            // Two infos are equal only when both the session id and the ItemId match.
            return SessionId.Equals(other.SessionId) && ItemId.Equals(other.ItemId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            // Returns false for null or for any object that is not a SessionObjectInfo.
            return obj is SessionObjectInfo && Equals((SessionObjectInfo) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies by 397 and XORs to mix the two hashes. The unchecked block lets the
                // product wrap around on overflow instead of throwing.
                return (SessionId.GetHashCode() * 397) ^ ItemId.GetHashCode();
            }
        }

        public override string ToString()
        {
            // ReSharper disable once UseStringInterpolation
            return string.Format("SessionId: {0}, ItemId: {1}", SessionId, ItemId);
        }
    }
}
