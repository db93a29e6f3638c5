/*
 * Converts AnimalModelInfo to and from a ten-element MessagePack array with one element per Key
 * index. Serialize appends the elements in key order at offset into a buffer passed by ref. It
 * hands ItemId and string to formatters from the resolver, writes the numbers directly and returns
 * the bytes written. Deserialize reads the array header and decodes each element by its position.
 * It skips positions past 9, leaves absent trailing fields at their defaults and reports the total
 * bytes consumed through readSize. The class has no fields, so calls share no state.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    public sealed class AnimalModelInfoFormatter : IMessagePackFormatter<AnimalModelInfo>
    {
        public AnimalModelInfoFormatter()
        {
        }

        /// <summary>
        /// bytes is passed by ref because the MessagePackBinary writers may replace it with a
        /// larger array when it is too small. Callers must use the array they get back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, AnimalModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // WriteFixedArrayHeaderUnsafe writes a one-byte fixarray header, which MessagePack
            // allows only for counts up to 15. The 10 must equal the number of elements written
            // below, or readers misalign.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 10);
            // GetFormatterWithVerify throws if the resolver has no ItemId formatter, so
            // serialization fails before any field after the header is written.
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // WriteInt32 uses the shortest MessagePack integer form. For example, a health of 100
            // takes one byte and 1000 takes three.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelHealth);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelSpeed);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelMeleeDamage);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRangedDamage);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelAttackTypeId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelAbilityTypeId);
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.ModelFoodLootId);
            // This returns only the bytes this call wrote. For example, starting at offset 20 and
            // ending at 58 returns 38.
            return offset - startOffset;
        }

        public AnimalModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil cannot become a struct, so it throws here instead of returning a default
            // AnimalModelInfo.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // length is the element count from the header, not a byte count. readSize is then
            // reused as each element's size.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every local starts at its default, so elements missing from a shorter array stay
            // default: ModelName is null and the numbers are 0.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelHealth__ = default(int);
            var __ModelSpeed__ = default(int);
            var __ModelMeleeDamage__ = default(int);
            var __ModelRangedDamage__ = default(int);
            var __ModelRarity__ = default(int);
            var __ModelAttackTypeId__ = default(int);
            var __ModelAbilityTypeId__ = default(int);
            var __ModelFoodLootId__ = default(uint);

            // The array position is the key. With a 3-element array, only ModelId, ModelName and
            // ModelHealth are read. With 12 elements, positions 10 and 11 go to the default case.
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
                    case 9:
                        __ModelFoodLootId__ =
                            MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the whole size of an unknown element, so later
                        // elements stay aligned.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Each case leaves readSize at the bytes it consumed, which moves offset to the
                // next element.
                offset += readSize;
            }

            // The total includes the header and every element, skipped ones too.
            readSize = offset - startOffset;
            return new AnimalModelInfo(__ModelId__,
                                       __ModelName__,
                                       __ModelHealth__,
                                       __ModelSpeed__,
                                       __ModelMeleeDamage__,
                                       __ModelRangedDamage__,
                                       __ModelRarity__,
                                       __ModelAttackTypeId__,
                                       __ModelAbilityTypeId__,
                                       __ModelFoodLootId__);
        }
    }
}
