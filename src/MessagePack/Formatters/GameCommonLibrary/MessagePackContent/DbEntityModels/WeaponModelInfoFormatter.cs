/*
 * Writes WeaponModelInfo as a ten-element MessagePack array and reads it back into a new instance.
 * Serialize emits a one-byte array header, then id and name through formatters from the resolver,
 * followed by six signed ints, two doubles and one unsigned id, each at a fixed index. Deserialize
 * reads the element count from the data, fills locals by index and passes them to the constructor
 * in the same order. Because only position identifies a value, inserting a field anywhere but the
 * end shifts every later index, and both methods must change together.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Positional formatter for WeaponModelInfo; ten elements mixing ints, two doubles and one
    /// unsigned id.
    /// </summary>
    public sealed class WeaponModelInfoFormatter : IMessagePackFormatter<WeaponModelInfo>
    {
        /// <summary>
        /// Has no fields; each call works only on its arguments.
        /// </summary>
        public WeaponModelInfoFormatter()
        {
        }

        /// <summary>
        /// Returns how many bytes were written at offset; bytes is by ref because the library
        /// writers may swap in a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, WeaponModelInfo value, IFormatterResolver formatterResolver)
        {
            // Start position kept so the return value measures this object alone. The fixed header
            // form packs the count into a single byte, which holds counts only up to fifteen, so
            // growing past fifteen fields would need another header writer.
            var startOffset = offset;
            // Count 10 must match the ten writes below.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);
            // GetFormatterWithVerify throws when the resolver has no ItemId formatter, before
            // anything but the header is written.
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // Damage, particle count, shell count and rpm use compact int encoding, e.g. damage 25
            // takes one byte and rpm 600 takes three.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelDamage);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelParticleCount);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelShellCount);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRpm);
            // Reload speed and price are float64 at indices six and eight; the reader must use
            // ReadDouble at exactly those positions.
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.ModelReloadSpeed);
            // Rarity at index seven sits between the two doubles, so the reader's case 7 must stay
            // ReadInt32 while cases 6 and 8 read doubles.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.ModelPrice);
            // Unsigned write at index nine matching the reader.
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.ModelShellTypeId);
            // Difference from startOffset, header included, which the caller adds to its own
            // offset.
            return offset - startOffset;
        }

        /// <summary>
        /// Decodes by index; absent elements default and extras are skipped.
        /// </summary>
        public WeaponModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input throws instead of producing null.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            // Start position kept so the final readSize covers the header and every element.
            var startOffset = offset;
            // Data length drives the loop, e.g. eight elements leave price and shell type id at 0.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Moves past the header, one byte for up to fifteen elements; ReadArrayHeader also
            // reads 16- and 32-bit array headers.
            offset += readSize;

            // Each local keeps its type's default unless its index is present in the input, and
            // that default goes straight to the constructor.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelDamage__ = default(int);
            var __ModelParticleCount__ = default(int);
            var __ModelShellCount__ = default(int);
            var __ModelRpm__ = default(int);
            var __ModelReloadSpeed__ = default(double);
            var __ModelRarity__ = default(int);
            var __ModelPrice__ = default(double);
            var __ModelShellTypeId__ = default(uint);

            // readSize is reused: header size first, then each element's size, then the total
            // assigned after the loop.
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
                        __ModelDamage__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __ModelParticleCount__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelShellCount__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __ModelRpm__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    // Reload speed always consumes nine bytes, so, for example, a value of 2.5
                    // moves the offset by nine after this case.
                    case 6:
                        __ModelReloadSpeed__ =
                            MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    case 7:
                        __ModelRarity__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 8:
                        __ModelPrice__ =
                            MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    case 9:
                        __ModelShellTypeId__ =
                            MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Skips elements past index nine.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Keeps the offset on the next element.
                offset += readSize;
            }

            // Total bytes consumed, header included.
            readSize = offset - startOffset;
            // Arguments follow the index order, which is also the constructor's parameter order.
            return new WeaponModelInfo(__ModelId__,
                                       __ModelName__,
                                       __ModelDamage__,
                                       __ModelParticleCount__,
                                       __ModelShellCount__,
                                       __ModelRpm__,
                                       __ModelReloadSpeed__,
                                       __ModelRarity__,
                                       __ModelPrice__,
                                       __ModelShellTypeId__);
        }
    }
}
