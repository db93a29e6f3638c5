/*
 * Converts recovery model entries and rescued-people records to and from MessagePack arrays whose
 * indices map to members. RecoveryModelInfo encodes its ItemId and name through resolver
 * formatters and writes price and rarity as Int32. RescuedPeopleInfo writes an Int32 count, a
 * StateOfRecovered through the resolver, and a float32 value. Each Deserialize mirrors its
 * Serialize index by index and skips elements it does not know. Missing trailing members are left
 * at their defaults, and the total bytes consumed are returned in readSize.
 */
using System;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Recover;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Recover
{
    /// <summary>
    /// Encodes RecoveryModelInfo as [ModelId, ModelName, ModelPrice, ModelRarity].
    /// </summary>
    public sealed class RecoveryModelInfoFormatter : IMessagePackFormatter<RecoveryModelInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, RecoveryModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Count 4 matches the four writes below. Reordering them also requires reordering
            // cases 0 to 3 in Deserialize.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // ItemId comes from the Item namespace and is encoded by whatever ItemId formatter the
            // resolver returns.
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // Price and rarity are plain Int32 elements, read back with ReadInt32 in cases 2 and
            // 3.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelPrice);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ModelRarity);
            return offset - startOffset;
        }

        /// <summary>
        /// An array [id, name] leaves ModelPrice and ModelRarity at 0, since the loop stops at i =
        /// 1.
        /// </summary>
        public RecoveryModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);
            var __ModelPrice__ = default(int);
            var __ModelRarity__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ModelId__ = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ModelName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ModelPrice__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __ModelRarity__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Skips elements past index 3 by their encoded length.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new RecoveryModelInfo(__ModelId__, __ModelName__, __ModelPrice__, __ModelRarity__);
        }
    }

    /// <summary>
    /// Encodes RescuedPeopleInfo as [PeopleAmount, StateOfRecovered, HungerPercentage]; the
    /// percentage is a float32.
    /// </summary>
    public sealed class RescuedPeopleInfoFormatter : IMessagePackFormatter<RescuedPeopleInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, RescuedPeopleInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Three elements: PeopleAmount, StateOfRecovered, HungerPercentage.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.PeopleAmount);
            offset += formatterResolver.GetFormatterWithVerify<StateOfRecovered>().Serialize(ref bytes, offset, value.StateOfRecovered, formatterResolver);
            // WriteSingle is paired with ReadSingle in case 2, so the element keeps the float type
            // on both sides.
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.HungerPercentage);
            return offset - startOffset;
        }

        /// <summary>
        /// With a length of 1, only PeopleAmount is read. StateOfRecovered keeps its default and
        /// HungerPercentage stays 0f.
        /// </summary>
        public RescuedPeopleInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __PeopleAmount__ = default(int);
            var __StateOfRecovered__ = default(StateOfRecovered);
            var __HungerPercentage__ = default(float);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PeopleAmount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        // Uses the resolver's StateOfRecovered formatter, the same one Serialize
                        // uses, and takes that formatter's reported size for the offset step.
                        __StateOfRecovered__ = formatterResolver.GetFormatterWithVerify<StateOfRecovered>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __HungerPercentage__ = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Overwrites readSize with the length of the whole array from startOffset.
            readSize = offset - startOffset;
            return new RescuedPeopleInfo(__PeopleAmount__, __StateOfRecovered__, __HungerPercentage__);
        }
    }
}
