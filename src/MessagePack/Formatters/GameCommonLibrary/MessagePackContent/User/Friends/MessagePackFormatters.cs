/*
 * Converts friend entries, and the container that lists them, to and from MessagePack arrays keyed
 * by position. FriendInfoFormatter writes AccountId, SessionId, Status and FriendName in that
 * order through resolver formatters and reads them back at the same indices.
 * FriendsInfoContainerFormatter wraps a FriendInfo[] in a one-element array, so each entry is
 * decoded by whatever FriendInfo formatter the resolver supplies. Both readers skip elements past
 * their known indices and leave missing trailing members at their defaults.
 */
using System;
using GameCommonLibrary.MessagePackContent.User.Friends;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Friends
{
    /// <summary>
    /// Encodes FriendInfo as [AccountId, SessionId, Status, FriendName]; SessionId is nil when offline.
    /// </summary>
    public sealed class FriendInfoFormatter : IMessagePackFormatter<FriendInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, FriendInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The count 4 must match the four member writes below. Their order fixes the indices
            // that cases 0 to 3 in Deserialize expect.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            offset += formatterResolver.GetFormatterWithVerify<Guid>().Serialize(ref bytes, offset, value.AccountId, formatterResolver);
            // SessionId goes through the Guid? formatter here and in case 1 below. Both sides must
            // use the same type for this element to round-trip.
            offset += formatterResolver.GetFormatterWithVerify<Guid?>().Serialize(ref bytes, offset, value.SessionId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<FriendStatus>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.FriendName, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// If an older writer sends a three-element array, FriendName stays null: the loop ends
        /// after i = 2 and __FriendName__ keeps default(string).
        /// </summary>
        public FriendInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __AccountId__ = default(Guid);
            var __SessionId__ = default(Guid?);
            var __Status__ = default(FriendStatus);
            var __FriendName__ = default(string);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __AccountId__ = formatterResolver.GetFormatterWithVerify<Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __SessionId__ = formatterResolver.GetFormatterWithVerify<Guid?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Status__ = formatterResolver.GetFormatterWithVerify<FriendStatus>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __FriendName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips any element past index 3 by its own encoded length, so a longer
                        // array still parses.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reassigned from the last element's size to the length of the whole
            // array, header included.
            readSize = offset - startOffset;
            return new FriendInfo(__AccountId__, __SessionId__, __Status__, __FriendName__);
        }
    }

    /// <summary>
    /// Encodes FriendsInfoContainer as a one-element array wrapping FriendInfo[].
    /// </summary>
    public sealed class FriendsInfoContainerFormatter : IMessagePackFormatter<FriendsInfoContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, FriendsInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // value.Fiends is handed to the resolver's FriendInfo[] formatter. This container adds
            // one array level around it, giving [[entry, ...]].
            offset += formatterResolver.GetFormatterWithVerify<FriendInfo[]>().Serialize(ref bytes, offset, value.Fiends, formatterResolver);
            return offset - startOffset;
        }

        public FriendsInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Stays null when the array has no elements.
            var __Fiends__ = default(FriendInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // readSize here covers the entire inner FriendInfo[] encoding, so the next
                        // step of the loop starts after all entries.
                        __Fiends__ = formatterResolver.GetFormatterWithVerify<FriendInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new FriendsInfoContainer(__Fiends__);
        }
    }
}
