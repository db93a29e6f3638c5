/*
 * Converts a WorldObjectInstantiateInfo to and from a two-element MessagePack array holding an
 * item id and a world position. Both elements go to formatters from the resolver, which decide
 * their inner layout. This class only fixes their order and counts the bytes.
 */
using System;
using MessagePack;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOI
{
    public sealed class WorldObjectInstantiateInfoFormatter : IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Two elements, written as a one-byte fixarray header.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemId>().Serialize(ref bytes, offset, value.ObjectId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.World.WOP.WorldPosition>().Serialize(ref bytes, offset, value.ObjectPosition, formatterResolver);
            // Returns the byte count written, measured from the starting offset.
            return offset - startOffset;
        }

        public global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is rejected because a struct cannot be null.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            // length is the element count on the wire and may differ from 2; the loop below uses
            // it rather than assuming two.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            global::GameCommonLibrary.MessagePackContent.Item.ItemId __ObjectId__ = default(global::GameCommonLibrary.MessagePackContent.Item.ItemId);
            // A one-element array leaves the position at its default value.
            global::GameCommonLibrary.MessagePackContent.World.WOP.WorldPosition __ObjectPosition__ = default(global::GameCommonLibrary.MessagePackContent.World.WOP.WorldPosition);

            for (int i = 0; i < length; i++)
            {
                var key = i;

                switch (key)
                {
                    case 0:
                        __ObjectId__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ObjectPosition__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.World.WOP.WorldPosition>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element past index 1 is skipped without being decoded.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Reports the total size: the header plus all elements, skipped ones included.
            readSize = offset - startOffset;

            return new global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfo(__ObjectId__, __ObjectPosition__);
        }
    }
}
