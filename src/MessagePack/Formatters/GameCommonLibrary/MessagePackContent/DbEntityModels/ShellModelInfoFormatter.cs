/*
 * Converts ShellModelInfo to and from a two-element MessagePack array of ItemId and name.
 * Serialize appends both at offset into a buffer that may be replaced through ref and returns the
 * bytes written. Deserialize reads the header, decodes positions 0 and 1, skips anything after
 * them and leaves a missing element at its default. It reports the total bytes consumed through
 * readSize.
 */
using GameCommonLibrary.MessagePackContent.DbEntityModels;
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
using System;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels
{
    public sealed class ShellModelInfoFormatter : IMessagePackFormatter<ShellModelInfo>
    {
        public ShellModelInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, ShellModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // The count 2 must equal the two values written below.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<ItemId>()
                       .Serialize(ref bytes, offset, value.ModelId, formatterResolver);
            offset +=
                formatterResolver
                       .GetFormatterWithVerify<string>()
                       .Serialize(ref bytes, offset, value.ModelName, formatterResolver);
            // This returns the bytes written by this call alone.
            return offset - startOffset;
        }

        public ShellModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil value cannot be mapped to this struct, so it throws.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // ModelName stays null if the array has fewer than two elements.
            var __ModelId__ = default(ItemId);
            var __ModelName__ = default(string);

            // For example, a 1-element array yields only ModelId. A 4-element array skips
            // positions 2 and 3.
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
                    default:
                        // Extra elements are measured and skipped so offset stays on element
                        // boundaries.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                offset += readSize;
            }

            // The consumed size covers the header plus every element, skipped ones included.
            readSize = offset - startOffset;
            return new ShellModelInfo(__ModelId__,
                                   __ModelName__);
        }
    }
}
