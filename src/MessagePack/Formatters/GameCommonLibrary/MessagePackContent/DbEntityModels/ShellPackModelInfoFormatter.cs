/*
 * Encodes ShellPackModelInfo as a six-element MessagePack array of id, name, rarity, price, shell
 * count and shell type id, and decodes it back. Serialize writes a single-byte array header, hands
 * id and name to formatters supplied by the resolver and writes the four numbers with primitive
 * writers. Deserialize walks the incoming array by index, so a value's meaning comes only from its
 * position; missing trailing elements keep defaults and extra ones are skipped. Each numeric type
 * must stay paired between the two methods, above all the double at index three and the unsigned
 * id at index five.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Positional formatter for ShellPackModelInfo; price at index three is a double, shell type id
    /// at index five is unsigned.
    /// </summary>
    public sealed class ShellPackModelInfoFormatter : IMessagePackFormatter<ShellPackModelInfo>
    {
        /// <summary>
        /// Has no fields; both methods work only on their arguments.
        /// </summary>
        public ShellPackModelInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the byte count written at offset, which callers add to their own offset; bytes
        /// is by ref because the writers may grow it.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, ShellPackModelInfo value, IFormatterResolver formatterResolver)
        {
            // Start position kept so the return value covers the header and all six elements.
            var startOffset = offset;
            // Count 6 must match the six writes below.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // GetFormatterWithVerify throws here if the resolver lacks an ItemId formatter.
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            // Price is always nine bytes whatever its value, e.g. 12.5 and 0.0 take the same
            // space, unlike the int fields around it.
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.ModelPrice);
            // Compact int encoding: a shell count of 30 is one byte, -1 is one byte, -100 takes
            // two.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelShellCount);
            // Unsigned write matching the ReadUInt32 at index five.
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.ModelShellTypeId);
            return offset - startOffset;
        }

        /// <summary>
        /// Decodes by index with defaults for absent elements.
        /// </summary>
        public ShellPackModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input throws rather than returning null.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // Loop bound comes from the data, so shorter arrays leave trailing fields at default.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Moves past the header, one byte for arrays of up to fifteen elements;
            // ReadArrayHeader also reads the 16- and 32-bit array forms, so larger headers decode
            // too.
            offset += readSize;

            // For example, a four-element input reaches the constructor with shell count 0 and
            // shell type id 0.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelRarity__ = default(int);
            var __ModelPrice__ = default(double);
            var __ModelShellCount__ = default(int);
            var __ModelShellTypeId__ = default(uint);

            // readSize holds the header size on entry, then each element's size, and is replaced
            // by the total after the loop.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ModelId__ =
                            formatterResolver
                                .GetFormatterWithVerify<ItemId>()
                                .Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ModelName__ =
                            formatterResolver
                                .GetFormatterWithVerify<string>()
                                .Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ModelRarity__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        // Must stay ReadDouble to pair with the WriteDouble at index three; every
                        // later element is located by the bytes this read consumes.
                        __ModelPrice__ =
                            MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelShellCount__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __ModelShellTypeId__ =
                            MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Skips elements past index five.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Advances past each element.
                offset += readSize;
            }

            // Bytes consumed, header included.
            readSize = offset - startOffset;
            // Arguments are passed in index order, which matches the constructor's parameter
            // order.
            return new ShellPackModelInfo(__ModelId__,
                                       __ModelName__,
                                       __ModelRarity__,
                                       __ModelPrice__,
                                       __ModelShellCount__,
                                       __ModelShellTypeId__);
        }
    }
}
