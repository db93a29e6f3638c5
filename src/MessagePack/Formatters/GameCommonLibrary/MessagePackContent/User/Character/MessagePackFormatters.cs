/*
 * Converts CharacterUserType and CharacterUserInfo to and from MessagePack arrays in which each
 * element's position stands for one member. Each Serialize writes a fixed-count array header, then
 * the members in index order, and returns the number of bytes it wrote. Each Deserialize reads the
 * header and walks the elements by index. It fills the members it knows, skips any index it does
 * not, and builds the object from what it read. CharacterUserInfo's first element goes through
 * whatever CharacterUserType formatter the resolver returns, so one array nests inside the other.
 */
using System;
using GameCommonLibrary.MessagePackContent.User.Character;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Character
{
    /// <summary>
    /// Encodes CharacterUserType as [CharacterType].
    /// </summary>
    public sealed class CharacterUserTypeFormatter : IMessagePackFormatter<CharacterUserType>
    {
        /// <summary>
        /// Returns the bytes written from offset, not the new end position, which is why
        /// CharacterUserInfoFormatter adds the result to its own offset.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, CharacterUserType value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The count of 1 must match the number of member writes below, because a reader takes
            // the element count from this header alone.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<CharacterType>().Serialize(ref bytes, offset, value.CharacterType, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// A nil at offset throws rather than producing a default value, so this type is never read
        /// from a nil element.
        /// </summary>
        public CharacterUserType Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            // readSize first holds only the header's length. It is reused for each element and
            // finally replaced by the total.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __CharacterType__ = default(CharacterType);

            // Loops over the count found in the data, not the count this formatter writes. An
            // empty array leaves CharacterType at its default, and extra elements fall to the
            // default branch.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __CharacterType__ = formatterResolver.GetFormatterWithVerify<CharacterType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock gives the length of the unknown element, so offset still
                        // lands on the next one.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new CharacterUserType(__CharacterType__);
        }
    }

    /// <summary>
    /// Encodes CharacterUserInfo as [CharacterUserType, Health]; the first element is itself an array.
    /// </summary>
    public sealed class CharacterUserInfoFormatter : IMessagePackFormatter<CharacterUserInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, CharacterUserInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Two elements: the nested CharacterUserType array, then Health as an Int32.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<CharacterUserType>().Serialize(ref bytes, offset, value.CharacterUserType, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Health);
            return offset - startOffset;
        }

        public CharacterUserInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __CharacterUserType__ = default(CharacterUserType);
            var __Health__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The nested formatter consumes its whole inner array and reports that
                        // full length in readSize, so the outer offset moves past it in one step.
                        __CharacterUserType__ = formatterResolver.GetFormatterWithVerify<CharacterUserType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Health__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new CharacterUserInfo(__CharacterUserType__, __Health__);
        }
    }
}
