/*
 * Writes and reads NetworkItemModelInfo as a positional MessagePack array. Serialize appends the
 * header and then each field at its index, and returns the bytes written. Deserialize walks the
 * array by index, so elements are matched by position, not by name. Missing trailing elements keep
 * their defaults, and extra ones are skipped.
 */
using System;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    /// <summary>
    /// Encodes NetworkItemModelInfo as [ModelId, ItemCount].
    /// </summary>
    public sealed class NetworkItemModelInfoFormatter : IMessagePackFormatter<NetworkItemModelInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, NetworkItemModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // A one-byte fixarray header; the unchecked write holds because the count, 2, is below
            // 16.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ItemCount);
            // The caller advances its own offset by this byte count.
            return offset - startOffset;
        }

        public NetworkItemModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil where the array should start throws instead of giving a default value.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Defaults stand for absent elements, e.g. a one-element array [id] leaves ItemCount
            // at 0.
            var __ModelId__ = default(ItemId);
            var __ItemCount__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ModelId__ = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ItemCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements past index 1 are skipped whole, so a longer array still reads;
                        // e.g. [id, 3, x] gives ItemCount 3 and ignores x.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new NetworkItemModelInfo(__ModelId__, __ItemCount__);
        }
    }
}
