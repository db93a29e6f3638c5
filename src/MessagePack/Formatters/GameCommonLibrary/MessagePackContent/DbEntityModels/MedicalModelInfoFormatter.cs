/*
 * Converts MedicalModelInfo to and from a five-element MessagePack array ordered id, name, health
 * recovery, price, rarity. Serialize writes a one-byte array header, passes id and name to
 * formatters from the resolver, and writes the three numbers directly. Deserialize reads whatever
 * array length arrives, assigns each element by its position and passes the collected values to
 * the constructor. The two methods share no state and are linked only by the position of each
 * value, so a write moved in one method without the matching case in the other breaks round trips.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Positional formatter for MedicalModelInfo; price sits at index three between two ints.
    /// </summary>
    public sealed class MedicalModelInfoFormatter : IMessagePackFormatter<MedicalModelInfo>
    {
        /// <summary>
        /// Has no fields; all the work happens in the two methods.
        /// </summary>
        public MedicalModelInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset; bytes is passed by ref because
        /// the library writers may replace it with a larger array when space runs out.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, MedicalModelInfo value, IFormatterResolver formatterResolver)
        {
            // Kept so the returned size counts from this object's first byte rather than from the
            // start of the buffer.
            var startOffset = offset;
            // Count 5 must match the five writes that follow.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // GetFormatterWithVerify throws if the resolver has no ItemId formatter, so nothing
            // after the header is written in that case.
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // Compact int encoding makes this element's size depend on its value, e.g. a recovery
            // of 50 takes one byte, while the price after it always takes nine.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelHealthRecovery);
            // Price as float64 at index three; the reader must use ReadDouble at the same index.
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.ModelPrice);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            return offset - startOffset;
        }

        /// <summary>
        /// Decodes by index with defaults for missing elements.
        /// </summary>
        public MedicalModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input throws rather than producing null.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // Loop runs to the data's own length, not to 5.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local starts at its type's default, and that default is what the constructor
            // gets for any index the input lacks, e.g. a three-element array yields price 0.0 and
            // rarity 0.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelHealthRecovery__ = default(int);
            var __ModelPrice__ = default(double);
            var __ModelRarity__ = default(int);

            // readSize is reused: it first holds the header size, then each element's size in
            // turn, and only the assignment after the loop turns it into the total.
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
                        __ModelHealthRecovery__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __ModelPrice__ =
                            MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelRarity__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown extra elements are skipped to stay aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Advances past each element read or skipped.
                offset += readSize;
            }

            // Total bytes consumed, header included.
            readSize = offset - startOffset;
            // Arguments follow index order, which here is also the constructor's parameter order.
            return new MedicalModelInfo(__ModelId__,
                                       __ModelName__,
                                       __ModelHealthRecovery__,
                                       __ModelPrice__,
                                       __ModelRarity__);
        }
    }
}
