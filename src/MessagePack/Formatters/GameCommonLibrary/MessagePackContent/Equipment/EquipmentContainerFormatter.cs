/*
 * Writes and reads EquipmentContainer as a two-element positional MessagePack array. Both slots go
 * through the resolver's nullable ItemId formatter, so an empty slot is written as nil and read
 * back as null. Deserialize matches elements by index: a shorter array leaves the later slots
 * null, and a longer one has its extra elements skipped.
 */
using System;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Equipment;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Equipment
{
    /// <summary>
    /// Encodes EquipmentContainer as [WeaponId, DogId]; an empty slot is nil (nullable ItemId).
    /// </summary>
    public sealed class EquipmentContainerFormatter : IMessagePackFormatter<EquipmentContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, EquipmentContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Count 2 fits the one-byte fixarray form, which this unchecked write assumes.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<ItemId?>().Serialize(ref bytes, offset, value.WeaponId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<ItemId?>().Serialize(ref bytes, offset, value.DogId, formatterResolver);
            // Bytes written: the header plus both slots.
            return offset - startOffset;
        }

        public EquipmentContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Only the container itself being nil throws; a nil slot inside the array is valid and
            // means an empty slot.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Null unless read, e.g. an array [w] alone gives a null DogId.
            var __WeaponId__ = default(ItemId?);
            var __DogId__ = default(ItemId?);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __WeaponId__ = formatterResolver.GetFormatterWithVerify<ItemId?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __DogId__ = formatterResolver.GetFormatterWithVerify<ItemId?>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize, so the offset moves past exactly one element.
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new EquipmentContainer(__WeaponId__, __DogId__);
        }
    }
}
