/*
 * Converts party data to and from MessagePack arrays in which each member sits at a fixed index.
 * The types nest: PartyMemberInfoContainer holds a PartyMemberInfo[], and each PartyMemberInfo
 * carries a PartyMemberStatusInfo as its third element. That PartyMemberStatusInfo is in turn a
 * one-element array around PartyMemberStatus, and each inner level is reached through the
 * resolver. PartyRequestInfo is encoded separately as a one-element array. Every reader loops over
 * the count in the data, fills known indices, skips unknown ones, and returns the total bytes read
 * in readSize.
 */
using System;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party
{
    /// <summary>
    /// Encodes PartyMemberStatusInfo as [Status].
    /// </summary>
    public sealed class PartyMemberStatusInfoFormatter : IMessagePackFormatter<PartyMemberStatusInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, PartyMemberStatusInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Header count 1 matches the single Status write. This is the innermost array in a
            // party member's encoding.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<PartyMemberStatus>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            return offset - startOffset;
        }

        public PartyMemberStatusInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil at offset throws InvalidOperationException rather than yielding a default
            // PartyMemberStatusInfo.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __Status__ = default(PartyMemberStatus);

            // With an empty array, Status keeps default(PartyMemberStatus).
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Status__ = formatterResolver.GetFormatterWithVerify<PartyMemberStatus>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Advances by whatever the chosen branch reported, whether a known element or a
                // skipped one.
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new PartyMemberStatusInfo(__Status__);
        }
    }

    /// <summary>
    /// Encodes PartyMemberInfo as [SessionId, Name, Status]; Status is itself a one-element array.
    /// </summary>
    public sealed class PartyMemberInfoFormatter : IMessagePackFormatter<PartyMemberInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, PartyMemberInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Three elements: SessionId, Name, then the nested Status array. Cases 0 to 2 in
            // Deserialize follow this order.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<Guid>().Serialize(ref bytes, offset, value.SessionId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            // Status is written as its own array inside this one, for example [SessionId, Name,
            // [Status]], so a reader at index 2 must consume a whole nested array.
            offset += formatterResolver.GetFormatterWithVerify<PartyMemberStatusInfo>().Serialize(ref bytes, offset, value.Status, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Builds a PartyMemberInfo from the elements present. If the array has two elements, i
        /// never reaches case 2 and Status stays default(PartyMemberStatusInfo).
        /// </summary>
        public PartyMemberInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __SessionId__ = default(Guid);
            var __Name__ = default(string);
            var __Status__ = default(PartyMemberStatusInfo);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __SessionId__ = formatterResolver.GetFormatterWithVerify<Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // The nested formatter reports the full length of [Status] in readSize.
                        // The shared offset step below uses that length to reach any element that
                        // follows.
                        __Status__ = formatterResolver.GetFormatterWithVerify<PartyMemberStatusInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips elements beyond index 2 by their encoded size.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Replaces readSize with the bytes consumed since startOffset, counting the header and
            // any nested arrays.
            readSize = offset - startOffset;
            return new PartyMemberInfo(__SessionId__, __Name__, __Status__);
        }
    }

    /// <summary>
    /// Encodes PartyMemberInfoContainer as a one-element array wrapping PartyMemberInfo[].
    /// </summary>
    public sealed class PartyMemberInfoContainerFormatter : IMessagePackFormatter<PartyMemberInfoContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, PartyMemberInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The element is the whole PartyMemberInfo[] encoded by the resolver's array
            // formatter, giving [[member, ...]]. Each member then nests its own status array.
            offset += formatterResolver.GetFormatterWithVerify<PartyMemberInfo[]>().Serialize(ref bytes, offset, value.PartyMembers, formatterResolver);
            return offset - startOffset;
        }

        public PartyMemberInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // Remains null if the outer array has no elements.
            var __PartyMembers__ = default(PartyMemberInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // One call decodes every member, and readSize covers the full inner array.
                        __PartyMembers__ = formatterResolver.GetFormatterWithVerify<PartyMemberInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new PartyMemberInfoContainer(__PartyMembers__);
        }
    }

    /// <summary>
    /// Encodes PartyRequestInfo as [PartyRequestStatus].
    /// </summary>
    public sealed class PartyRequestInfoFormatter : IMessagePackFormatter<PartyRequestInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, PartyRequestInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // One element, the request status at index 0, which is what the reader's case 0
            // expects.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<PartyRequestStatus>().Serialize(ref bytes, offset, value.PartyRequestStatus, formatterResolver);
            return offset - startOffset;
        }

        public PartyRequestInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __PartyRequestStatus__ = default(PartyRequestStatus);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // PartyRequestStatus is decoded by the resolver's formatter for that type,
                        // matching the one used in Serialize.
                        __PartyRequestStatus__ = formatterResolver.GetFormatterWithVerify<PartyRequestStatus>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total size from startOffset, so a caller can step past this array.
            readSize = offset - startOffset;
            return new PartyRequestInfo(__PartyRequestStatus__);
        }
    }
}
