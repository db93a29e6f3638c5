/*
 * Converts an InventoryItemModelContainer to and from a positional MessagePack array of UserId,
 * the item array and Money, so each element is identified by its index rather than by a name.
 * Serialize and Deserialize must agree on that index order. Serialize returns the bytes it wrote,
 * and Deserialize reports the bytes it consumed through readSize, which lets an enclosing
 * formatter such as AccountInfo's continue at the next element.
 */
using System;
using MessagePack;
using GameCommonLibrary.MessagePackContent.Inventory;
namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory
{
    public sealed class InventoryItemModelContainerFormatter : IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer>
    {
        /// <summary>
        /// Writes three elements: UserId, the item array, then Money. The count in the header below
        /// must match.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<System.Guid>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel[]>().Serialize(ref bytes, offset, value.InventoryItemModels, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.Money);
            // Returns the number of bytes written, not the new offset, so the caller adds it to
            // its own offset.
            return offset - startOffset;
        }

        public global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil container is refused because the target is a struct.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            // At this point readSize holds only the header's size. Each element read then reuses
            // it, and it is overwritten with the total at the end.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            System.Guid __UserId__ = default(System.Guid);
            // If the array is shorter than two elements, InventoryItemModels stays null rather
            // than becoming an empty array.
            global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel[] __InventoryItemModels__ = null;
            // A missing Money element leaves zero, which a reader cannot tell apart from a zero
            // that was actually sent.
            int __Money__ = default(int);

            for (int i = 0; i < length; i++)
            {
                // The key is the loop index, so case 1 always means the second array element,
                // whatever was written there.
                var key = i;

                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __InventoryItemModels__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // Read as a signed 32-bit value, matching WriteInt32 in Serialize.
                        __Money__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Trailing unknown elements are skipped, which keeps older readers working
                        // when fields are appended.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Counts from before the header. For example, a 1-byte header and elements of 10, 3
            // and 2 bytes give 16.
            readSize = offset - startOffset;

            // Values go to the constructor in wire order.
            return new global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer(__UserId__, __InventoryItemModels__, __Money__);
        }
    }
}
