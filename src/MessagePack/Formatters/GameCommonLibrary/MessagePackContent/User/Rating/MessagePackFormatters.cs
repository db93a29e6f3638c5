/*
 * Converts rating ranges, single rating rows and lists of rows to and from MessagePack arrays
 * indexed by member position. RangeRating writes two unsigned 32-bit values directly with
 * MessagePackBinary. UserRatingInfo mixes direct Int32 writes with resolver formatters for the
 * string and the Guid. UserRatingInfoContainer wraps a UserRatingInfo[] in a one-element array
 * that the resolver's array formatter fills. Each reader walks the element count found in the
 * data, so arrays with fewer or more elements still decode, with missing members left at their
 * defaults.
 */
using System;
using GameCommonLibrary.MessagePackContent.User.Rating;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Rating
{
    /// <summary>
    /// Encodes RangeRating as [Index, Length], both unsigned.
    /// </summary>
    public sealed class RangeRatingFormatter : IMessagePackFormatter<RangeRating>
    {
        public int Serialize(ref byte[] bytes, int offset, RangeRating value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Count 2 matches the Index and Length writes that follow.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Written as unsigned values. Deserialize reads them back with ReadUInt32 in cases 0
            // and 1, so each write and its read must stay paired.
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.Index);
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.Length);
            return offset - startOffset;
        }

        /// <summary>
        /// An array [3, 10, x] gives Index 3 and Length 10, and the third element is skipped by
        /// ReadNextBlock. An array [3] gives Index 3 and leaves Length at 0.
        /// </summary>
        public RangeRating Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __Index__ = default(uint);
            var __Length__ = default(uint);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __Length__ = MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Lets a longer array from another writer decode without failing, because
                        // offset still moves past each unknown element.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new RangeRating(__Index__, __Length__);
        }
    }

    /// <summary>
    /// Encodes UserRatingInfo as [Index, UserName, Score, AccountId].
    /// </summary>
    public sealed class UserRatingInfoFormatter : IMessagePackFormatter<UserRatingInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, UserRatingInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Four elements in the order Index, UserName, Score, AccountId. Cases 0 to 3 in
            // Deserialize rely on this order.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Index and Score are written directly as Int32 without the resolver, while UserName
            // and AccountId go through resolver formatters.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Index);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Score);
            offset += formatterResolver.GetFormatterWithVerify<Guid>().Serialize(ref bytes, offset, value.AccountId, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// If only the first two elements are present, the loop stops at i = 1, so Score stays 0
        /// and AccountId keeps default(Guid).
        /// </summary>
        public UserRatingInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __Index__ = default(int);
            var __UserName__ = default(string);
            var __Score__ = default(int);
            var __AccountId__ = default(Guid);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        // UserName stays null when the array ends before index 1.
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Score__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        // AccountId must use the same Guid formatter as Serialize for the element
                        // to round-trip.
                        __AccountId__ = formatterResolver.GetFormatterWithVerify<Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new UserRatingInfo(__Index__, __UserName__, __Score__, __AccountId__);
        }
    }

    /// <summary>
    /// Encodes UserRatingInfoContainer as a one-element array wrapping UserRatingInfo[].
    /// </summary>
    public sealed class UserRatingInfoContainerFormatter : IMessagePackFormatter<UserRatingInfoContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, UserRatingInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The resolver's UserRatingInfo[] formatter writes the rows, and this container adds
            // one array level around them, giving [[row, ...]].
            offset += formatterResolver.GetFormatterWithVerify<UserRatingInfo[]>().Serialize(ref bytes, offset, value.UserRatingInfo, formatterResolver);
            return offset - startOffset;
        }

        public UserRatingInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Null unless index 0 is present.
            var __UserRatingInfo__ = default(UserRatingInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // readSize covers the entire row array, so any later element starts right
                        // after the last row.
                        __UserRatingInfo__ = formatterResolver.GetFormatterWithVerify<UserRatingInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes from startOffset, including the outer header.
            readSize = offset - startOffset;
            return new UserRatingInfoContainer(__UserRatingInfo__);
        }
    }
}
