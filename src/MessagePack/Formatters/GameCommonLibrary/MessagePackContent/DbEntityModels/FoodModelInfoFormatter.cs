/*
 * Converts FoodModelInfo to and from a six-element MessagePack array: id, name, rarity, points
 * amount, expiration time and price. Serialize appends the elements at offset into a buffer that
 * may be reallocated through ref, uses resolver formatters for ItemId and string, and returns the
 * bytes written. Deserialize reads the header, decodes each element by its position, skips
 * positions beyond 5 and leaves any absent trailing field at its default. It then sets readSize to
 * the bytes consumed.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    public sealed class FoodModelInfoFormatter : IMessagePackFormatter<FoodModelInfo>
    {
        public FoodModelInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, FoodModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The count 6 must match the six writes below, or a reader takes the wrong number of
            // elements.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // The three int fields each take one to five bytes, depending on the value.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelPointsAmount);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelExpirationTime);
            // WriteDouble emits the 9-byte float64 form, so even a price of 0 takes nine bytes.
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.ModelPrice);
            return offset - startOffset;
        }

        public FoodModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is rejected because FoodModelInfo is a struct with no null state.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            // length counts elements, not bytes, and decides how many cases run.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults stand in for elements a shorter array does not contain: ModelName is null,
            // the ints are 0 and ModelPrice is 0.0.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelRarity__ = default(int);
            var __ModelPointsAmount__ = default(int);
            var __ModelExpirationTime__ = default(int);
            var __ModelPrice__ = default(double);

            // For example, a 4-element array reads id, name, rarity and points amount, leaving
            // expiration time 0 and price 0.0. An 8-element array skips positions 6 and 7.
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
                        __ModelPointsAmount__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __ModelExpirationTime__ =
                            MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 5:
                        __ModelPrice__ =
                            MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    default:
                        // Unrecognized positions are skipped whole so the following element starts
                        // at the right offset.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Every case leaves readSize at its element's size before offset advances.
                offset += readSize;
            }

            // readSize becomes header plus elements, so a caller can step past this value.
            readSize = offset - startOffset;
            // The arguments follow the key order; the three int fields could be swapped without a
            // compile error.
            return new FoodModelInfo(__ModelId__,
                                  __ModelName__,
                                  __ModelRarity__,
                                  __ModelPointsAmount__,
                                  __ModelExpirationTime__,
                                  __ModelPrice__);
        }
    }
}
