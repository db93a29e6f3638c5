/*
 * Serializes ZombieModelInfo as a nine-element MessagePack array of id, name and seven signed
 * ints, and rebuilds it from such an array. Serialize writes a single-byte header and then each
 * value in fixed order, using resolver formatters for id and name and compact int writes for the
 * rest. Deserialize reads the element count from the data, matches each element by position and
 * passes the locals to the constructor. The two methods share no state and agree only through
 * index order, so a change to one method's order must be mirrored in the other.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Positional formatter for ZombieModelInfo; same first nine positions as the animal formatter,
    /// without the food loot id.
    /// </summary>
    public sealed class ZombieModelInfoFormatter : IMessagePackFormatter<ZombieModelInfo>
    {
        /// <summary>
        /// Has no fields; both methods depend only on their arguments.
        /// </summary>
        public ZombieModelInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the number of bytes written at offset; bytes is by ref because the library
        /// writers may replace it with a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, ZombieModelInfo value, IFormatterResolver formatterResolver)
        {
            // Start position kept so the returned size counts only this object.
            var startOffset = offset;
            // Count 9 must match the nine writes below.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 9);
            // GetFormatterWithVerify throws here if the resolver has no ItemId formatter.
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // Variable-length int encoding, e.g. health 100 takes one byte and 1000 takes three.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelHealth);
            // Speed, both damages, rarity and the two type ids each take one to five bytes by
            // value, e.g. a ranged damage of 0 is one byte and -50 is two.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelSpeed);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelMeleeDamage);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRangedDamage);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelAttackTypeId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelAbilityTypeId);
            // Bytes written since startOffset, header included, for the caller to advance by.
            return offset - startOffset;
        }

        /// <summary>
        /// Decodes by index; missing elements default and extras are skipped.
        /// </summary>
        public ZombieModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input throws rather than producing null.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            // Start position kept so the final readSize covers header and elements.
            var startOffset = offset;
            // Data length bounds the loop, so an animal's ten-element array would decode here with
            // its tenth element skipped.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Moves past the header, one byte for up to fifteen elements; ReadArrayHeader also
            // reads 16- and 32-bit array headers.
            offset += readSize;

            // An empty array, length 0, skips the loop entirely, so the constructor receives a
            // default id, a null name and 0 for every int.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelHealth__ = default(int);
            var __ModelSpeed__ = default(int);
            var __ModelMeleeDamage__ = default(int);
            var __ModelRangedDamage__ = default(int);
            var __ModelRarity__ = default(int);
            var __ModelAttackTypeId__ = default(int);
            var __ModelAbilityTypeId__ = default(int);

            // readSize is reused: it holds the header size on entry, then each element's size, and
            // is replaced by the total after the loop.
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
                        // Every numeric case here reads an Int32, matching the WriteInt32 calls in
                        // Serialize index for index.
                        __ModelHealth__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __ModelSpeed__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelMeleeDamage__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __ModelRangedDamage__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        __ModelRarity__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 7:
                        __ModelAttackTypeId__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 8:
                        __ModelAbilityTypeId__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Skips elements past index eight, such as a trailing food loot id.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Advances past each element read or skipped.
                offset += readSize;
            }

            // Bytes consumed from the start offset, header included.
            readSize = offset - startOffset;
            // Arguments are passed in index order, which matches the constructor's parameter
            // order.
            return new ZombieModelInfo(__ModelId__,
                                       __ModelName__,
                                       __ModelHealth__,
                                       __ModelSpeed__,
                                       __ModelMeleeDamage__,
                                       __ModelRangedDamage__,
                                       __ModelRarity__,
                                       __ModelAttackTypeId__,
                                       __ModelAbilityTypeId__);
        }
    }
}
