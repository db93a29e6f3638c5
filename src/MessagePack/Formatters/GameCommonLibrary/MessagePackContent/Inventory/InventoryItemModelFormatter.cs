/*
 * Turns an InventoryItemModel into a three-element MessagePack array and back. Serialize writes
 * the header, then the item id, count and state in Key order, handing the id and the state to
 * formatters from the resolver. Deserialize reads elements by position, so both methods must keep
 * the same order.
 */
using System;
using MessagePack;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory
{
    public sealed class InventoryItemModelFormatter : IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel>
    {
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Writes a one-byte fixarray header; that form only encodes counts from 0 to 15, so 3
            // fits.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemId>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.InventoryItemCount);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState>().Serialize(ref bytes, offset, value.InventoryItemState, formatterResolver);
            // Returns how many bytes were written, not the new offset.
            return offset - startOffset;
        }

        public global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker cannot become a struct, so this throws instead of returning a default.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            global::GameCommonLibrary.MessagePackContent.Item.ItemId __ItemId__ = default(global::GameCommonLibrary.MessagePackContent.Item.ItemId);
            int __InventoryItemCount__ = default(int);
            // These values are kept when the incoming array is shorter than three elements; for
            // example, a two-element array leaves the state at Entered.
            global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState __InventoryItemState__ = global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState.Entered;

            for (int i = 0; i < length; i++)
            {
                // An element's position is its key, matching the [Key] indices on the struct.
                var key = i;

                switch (key)
                {
                    case 0:
                        __ItemId__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __InventoryItemCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __InventoryItemState__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 2 are skipped whole, so a four-element array still
                        // yields a model built from its first three.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize was overwritten for each element; it is now set to the total bytes
            // consumed, header included.
            readSize = offset - startOffset;

            return new global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel(__ItemId__, __InventoryItemCount__, __InventoryItemState__);
        }
    }
}
