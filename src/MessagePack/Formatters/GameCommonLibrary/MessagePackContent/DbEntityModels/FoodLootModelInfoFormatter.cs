/*
 * Converts FoodLootModelInfo to and from a five-element MessagePack array holding ItemId, name,
 * rarity, component count and an unsigned component id, in that order. Serialize appends these at
 * offset into a buffer that may be grown by ref and returns the bytes written. Deserialize walks
 * the array by position, skips any position past 4, leaves missing trailing values at their
 * defaults and returns the total bytes read through readSize. No state is kept between calls.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    public sealed class FoodLootModelInfoFormatter : IMessagePackFormatter<FoodLootModelInfo>
    {
        public FoodLootModelInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, FoodLootModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The header count 5 must match the five writes that follow. A fixarray header takes
            // one byte.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelFoodLootComponentCount);
            // This is the only unsigned element; case 4 reads it back with ReadUInt32.
            offset += MessagePackBinary.WriteUInt32(ref bytes, offset, value.ModelFoodLootComponentId);
            // This returns the bytes written by this call, not the buffer length.
            return offset - startOffset;
        }

        public FoodLootModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil value has no struct to map to, so this throws instead of producing defaults.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // The header gives the element count that drives the loop; readSize here is the
            // header's own size.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // The defaults cover shorter arrays: ModelName is null and the numbers are 0.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelRarity__ = default(int);
            var __ModelFoodLootComponentCount__ = default(int);
            var __ModelFoodLootComponentId__ = default(uint);

            // For example, a 2-element array leaves rarity, component count and component id at 0,
            // and a 7-element array skips positions 5 and 6.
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
                        __ModelFoodLootComponentCount__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelFoodLootComponentId__ =
                            MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures the unknown element so it can be stepped over
                        // whole.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Each case sets readSize for its own element, and that moves offset forward.
                offset += readSize;
            }

            // readSize covers the header plus every element read or skipped.
            readSize = offset - startOffset;
            // The arguments follow the key order. Rarity and component count are both int, so
            // swapping them would compile unnoticed.
            return new FoodLootModelInfo(__ModelId__,
                                      __ModelName__,
                                      __ModelRarity__,
                                      __ModelFoodLootComponentCount__,
                                      __ModelFoodLootComponentId__);
        }
    }
}
