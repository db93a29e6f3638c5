/*
 * Writes and reads ItemInfo as a positional MessagePack array. The ItemId goes through the
 * resolver's formatter and InUse is written as a MessagePack boolean. Deserialize accepts arrays
 * of any length, keeping defaults for missing elements and skipping extra ones as whole blocks.
 */
using System;
using GameCommonLibrary.MessagePackContent.Item;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item
{
    /// <summary>
    /// Encodes ItemInfo as [ItemId, InUse].
    /// </summary>
    public sealed class ItemInfoFormatter : IMessagePackFormatter<ItemInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, ItemInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            // A boolean takes a single byte, so with the header the total is 2 bytes plus the
            // ItemId's encoding.
            offset += MessagePackBinary.WriteBoolean(ref bytes, offset, value.InUse);
            return offset - startOffset;
        }

        public ItemInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __ItemId__ = default(ItemId);
            // An array [id] alone leaves InUse false.
            var __InUse__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ItemId__ = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __InUse__ = MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown indexes are skipped so the loop stays aligned on the next
                        // element.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Reports the header and every element consumed, including skipped ones.
            readSize = offset - startOffset;
            return new ItemInfo(__ItemId__, __InUse__);
        }
    }
}
