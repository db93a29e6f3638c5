/*
 * Encodes and decodes the game's player, user-lookup and world-state messages as MessagePack
 * arrays. Each formatter writes its type's fields in a fixed index order and reads them back by
 * that same index. Formatters nest through the resolver: a container formatter hands its array to
 * the resolver's array formatter, which calls the element formatter, such as
 * WorldObjectInfoFormatter. WorldObjectInfoFormatter in turn calls the SessionObjectInfo,
 * WorldPosition, HealthInfo and ItemId? formatters. Every Serialize returns the bytes it wrote and
 * every Deserialize reports the bytes it consumed through readSize, so the caller can advance its
 * own offset past a nested value. Readers accept arrays shorter or longer than expected: missing
 * trailing fields keep their defaults and extra ones are skipped.
 */
using System;
using System.Collections.Generic;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Search;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;
using MessagePack.Formatters;
using UnityEngine;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Search {
    /// <summary>
    /// Writes a PlayerInfo as a five-element array in the order account id, session id, name,
    /// location, rank. The case numbers in Deserialize and the constructor argument order must stay
    /// in step with that order, or data encoded earlier decodes into the wrong fields.
    /// </summary>
    public sealed class PlayerInfoFormatter : IMessagePackFormatter<PlayerInfo>
    {
        public PlayerInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written, the distance from startOffset to the final offset. The buffer
        /// is passed by ref because the library's write calls may grow and replace it. No nil is
        /// ever written here, so a value is always encoded as a full array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, PlayerInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The header count of 5 must equal the number of values written after it. A count of
            // at most 15 fits in a one-byte header.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += formatterResolver.GetFormatterWithVerify<Guid>().Serialize(ref bytes, offset, value.AccountId, formatterResolver);
            // A null SessionId is encoded in place by the resolver's nullable Guid formatter, so
            // the array still has five elements.
            offset += formatterResolver.GetFormatterWithVerify<Guid?>().Serialize(ref bytes, offset, value.SessionId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Location, formatterResolver);
            // Rank is written directly rather than through the resolver. The library picks the
            // shortest integer encoding, so a rank of 3 takes one byte.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Rank);
            return offset - startOffset;
        }

        public PlayerInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil where the array should be cannot become a PlayerInfo, so reading it throws
            // instead of returning a default.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            // The element count comes from the data, not from this formatter, so writers that send
            // fewer or more fields still decode.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // These defaults stand in for any field the incoming array is too short to carry. With
            // a length of 3, location stays null and rank stays 0.
            var accountId = default(Guid);
            var sessionId = default(Guid?);
            string name = null;
            string location = null;
            var rank = 0;
            // Each pass reads the element at the current offset, lets the chosen case set
            // readSize, then advances by that amount. Elements must therefore be visited strictly
            // in order.
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        accountId = formatterResolver.GetFormatterWithVerify<Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        sessionId = formatterResolver.GetFormatterWithVerify<Guid?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        location = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        rank = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 4 are skipped whole, including any nested arrays or
                        // maps, so a longer array is accepted. For example, a length of 7 reads
                        // five fields and skips two.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            // The out value is rewritten to the total consumed, header included, because readSize
            // last held only the size of the final element.
            readSize = offset - startOffset;
            return new PlayerInfo(accountId, sessionId, name, location, rank);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.UserLocationName {
    /// <summary>
    /// Null is allowed both ways here, unlike the formatters in this file that reject nil. A null
    /// container is written as nil, and a nil is read back as null.
    /// </summary>
    public sealed class UserLocationContainerFormatter : IMessagePackFormatter<UserLocationContainer>
    {
        public UserLocationContainerFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, UserLocationContainer value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Returns the nil marker's length as the bytes written, and no array header is
                // emitted.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The dictionary, keyed by nullable Guid, is encoded entirely by the resolver's
            // dictionary formatter. This formatter only wraps it in a one-element array.
            offset += formatterResolver.GetFormatterWithVerify<Dictionary<Guid?, string>>().Serialize(ref bytes, offset, value.DictionaryUserLocation, formatterResolver);
            return offset - startOffset;
        }

        public UserLocationContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker occupies one byte, so reporting 1 lets the caller step past it.
                readSize = 1;
                return null;
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            Dictionary<Guid?, string> dictionaryUserLocation = null;
            // The offset advances in the loop header here rather than at the end of the body. The
            // effect matches the PlayerInfo loop.
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        dictionaryUserLocation = formatterResolver.GetFormatterWithVerify<Dictionary<Guid?, string>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            // With an empty array (length 0), the dictionary stays null and the container is built
            // with null.
            return new UserLocationContainer(dictionaryUserLocation);
        }
    }

    /// <summary>
    /// Follows the same nullable-container pattern as UserLocationContainerFormatter, but wraps an
    /// array of nullable Guids instead of a dictionary.
    /// </summary>
    public sealed class UserSessionIdContainerFormatter : IMessagePackFormatter<UserSessionIdContainer>
    {
        public UserSessionIdContainerFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, UserSessionIdContainer value, IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The array and its possibly null elements are encoded by the resolver's formatter for
            // Guid?[].
            offset += formatterResolver.GetFormatterWithVerify<Guid?[]>().Serialize(ref bytes, offset, value.UserSessionIdArray, formatterResolver);
            return offset - startOffset;
        }

        public UserSessionIdContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            Guid?[] userSessionIdArray = null;
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        userSessionIdArray = formatterResolver.GetFormatterWithVerify<Guid?[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            // A length of 0 leaves userSessionIdArray null, so the container receives null rather
            // than an empty array.
            return new UserSessionIdContainer(userSessionIdArray);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.Health {
    /// <summary>
    /// Encodes a single integer inside a one-element array. A health of 7 serializes to two bytes:
    /// the header and a one-byte positive integer.
    /// </summary>
    public sealed class HealthInfoFormatter : IMessagePackFormatter<HealthInfo>
    {
        public HealthInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, HealthInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Health);
            return offset - startOffset;
        }

        public HealthInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var health = 0;
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        // The value is read with the same integer reader whatever compact form the
                        // writer chose, so small and large health values both round-trip.
                        health = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            return new HealthInfo(health);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.SOI {
    /// <summary>
    /// Writes the session id, then the item id. Both go through GetFormatterWithVerify, which
    /// throws if the resolver has no formatter for the type.
    /// </summary>
    public sealed class SessionObjectInfoFormatter : IMessagePackFormatter<SessionObjectInfo>
    {
        public SessionObjectInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, SessionObjectInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<Guid>().Serialize(ref bytes, offset, value.SessionId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            return offset - startOffset;
        }

        public SessionObjectInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var sessionId = default(Guid);
            // A one-element array leaves itemId at this default.
            var itemId = default(ItemId);
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        sessionId = formatterResolver.GetFormatterWithVerify<Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        itemId = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = offset - startOffset;
            return new SessionObjectInfo(sessionId, itemId);
        }
    }

    /// <summary>
    /// Treats the container as a value: Serialize has no null branch and Deserialize throws on nil,
    /// unlike the user containers above.
    /// </summary>
    public sealed class SessionObjectInfoContainerFormatter : IMessagePackFormatter<SessionObjectInfoContainer>
    {
        public SessionObjectInfoContainerFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, SessionObjectInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The resolver's array formatter writes the array header and then calls the formatter
            // the resolver returns for SessionObjectInfo on every item.
            offset += formatterResolver.GetFormatterWithVerify<SessionObjectInfo[]>().Serialize(ref bytes, offset, value.SessionObjects, formatterResolver);
            return offset - startOffset;
        }

        public SessionObjectInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            SessionObjectInfo[] sessionObjects = null;
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        sessionObjects = formatterResolver.GetFormatterWithVerify<SessionObjectInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            // If the incoming array is empty, sessionObjects stays null rather than becoming an
            // empty array.
            return new SessionObjectInfoContainer(sessionObjects);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.Damage {
    /// <summary>
    /// Writes a three-element array: the source object, a Vector3 direction and the array of
    /// targets. The Vector3 formatter also comes from the resolver, so the resolver in use must
    /// supply one for that Unity type.
    /// </summary>
    public sealed class DamageInfoFormatter : IMessagePackFormatter<DamageInfo>
    {
        public DamageInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, DamageInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<SessionObjectInfo>().Serialize(ref bytes, offset, value.SourceInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<Vector3>().Serialize(ref bytes, offset, value.Direction, formatterResolver);
            // The whole target list is nested as its own array, so it counts as a single element
            // toward the header count of 3.
            offset += formatterResolver.GetFormatterWithVerify<SessionObjectInfo[]>().Serialize(ref bytes, offset, value.TargetInfoArray, formatterResolver);
            return offset - startOffset;
        }

        public DamageInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Starting from defaults means a zero-length array yields a DamageInfo with a default
            // source, a zero vector direction and null targets.
            var sourceInfo = default(SessionObjectInfo);
            var direction = default(Vector3);
            SessionObjectInfo[] targetInfoArray = null;
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        sourceInfo = formatterResolver.GetFormatterWithVerify<SessionObjectInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        direction = formatterResolver.GetFormatterWithVerify<Vector3>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        targetInfoArray = formatterResolver.GetFormatterWithVerify<SessionObjectInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Advances past whatever the case consumed, which for index 2 is the entire nested
                // target list.
                offset += readSize;
            }
            readSize = offset - startOffset;
            return new DamageInfo(sourceInfo, direction, targetInfoArray);
        }
    }

    /// <summary>
    /// Wraps DamageInfo[] in a one-element array. Decoding walks from the container to the array,
    /// then to each DamageInfo, then to its SessionObjectInfo and Vector3 parts.
    /// </summary>
    public sealed class DamageInfoContainerFormatter : IMessagePackFormatter<DamageInfoContainer>
    {
        public DamageInfoContainerFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, DamageInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<DamageInfo[]>().Serialize(ref bytes, offset, value.DamageInfos, formatterResolver);
            return offset - startOffset;
        }

        public DamageInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            DamageInfo[] damageInfos = null;
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        damageInfos = formatterResolver.GetFormatterWithVerify<DamageInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            return new DamageInfoContainer(damageInfos);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOP {
    /// <summary>
    /// Writes latitude and longitude as 32-bit floats. Each WriteSingle takes five bytes, so a
    /// position always serializes to 11 bytes including the one-byte header.
    /// </summary>
    public sealed class WorldPositionFormatter : IMessagePackFormatter<WorldPosition>
    {
        public WorldPositionFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, WorldPosition value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.Latitude);
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.Longitude);
            return offset - startOffset;
        }

        public WorldPosition Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var latitude = 0f;
            var longitude = 0f;
            // A one-element array leaves longitude at 0f, and an empty array leaves both
            // coordinates at zero.
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        latitude = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    case 1:
                        longitude = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = offset - startOffset;
            return new WorldPosition(latitude, longitude);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOI {
    /// <summary>
    /// Composes four other formatters through the resolver, in order: session object, position,
    /// health and an optional weapon id. A WorldObjectInfo with health 7 therefore holds an 11-byte
    /// WorldPosition array and a 2-byte HealthInfo array among its four elements.
    /// </summary>
    public sealed class WorldObjectInfoFormatter : IMessagePackFormatter<WorldObjectInfo>
    {
        public WorldObjectInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, WorldObjectInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<SessionObjectInfo>().Serialize(ref bytes, offset, value.SessionObject, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<WorldPosition>().Serialize(ref bytes, offset, value.Position, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<HealthInfo>().Serialize(ref bytes, offset, value.HealthInfo, formatterResolver);
            // A null ConcreteWeaponId is encoded by the resolver's nullable ItemId formatter,
            // which keeps the element count at 4.
            offset += formatterResolver.GetFormatterWithVerify<ItemId?>().Serialize(ref bytes, offset, value.ConcreteWeaponId, formatterResolver);
            return offset - startOffset;
        }

        public WorldObjectInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var sessionObject = default(SessionObjectInfo);
            var position = default(WorldPosition);
            var healthInfo = default(HealthInfo);
            // concreteWeaponId starts null, so data from a writer that sent only three fields
            // decodes with no weapon id.
            var concreteWeaponId = default(ItemId?);
            for (var i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        sessionObject = formatterResolver.GetFormatterWithVerify<SessionObjectInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // Each nested Deserialize reports its own readSize, which the loop adds
                        // before reading the next element. A wrong size from a nested formatter
                        // would shift every later field.
                        position = formatterResolver.GetFormatterWithVerify<WorldPosition>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        healthInfo = formatterResolver.GetFormatterWithVerify<HealthInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        concreteWeaponId = formatterResolver.GetFormatterWithVerify<ItemId?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = offset - startOffset;
            return new WorldObjectInfo(sessionObject, position, healthInfo, concreteWeaponId);
        }
    }

    /// <summary>
    /// Wraps WorldObjectInfo[] in a one-element array. Like the other world containers, it throws
    /// on nil rather than returning null.
    /// </summary>
    public sealed class WorldObjectInfoContainerFormatter : IMessagePackFormatter<WorldObjectInfoContainer>
    {
        public WorldObjectInfoContainerFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, WorldObjectInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<WorldObjectInfo[]>().Serialize(ref bytes, offset, value.WorldObjectInfos, formatterResolver);
            return offset - startOffset;
        }

        public WorldObjectInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            WorldObjectInfo[] worldObjectInfos = null;
            for (var i = 0; i < length; i++, offset += readSize)
            {
                switch (i)
                {
                    case 0:
                        worldObjectInfos = formatterResolver.GetFormatterWithVerify<WorldObjectInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            readSize = offset - startOffset;
            // With length 0, the container is built with a null array.
            return new WorldObjectInfoContainer(worldObjectInfos);
        }
    }
}
