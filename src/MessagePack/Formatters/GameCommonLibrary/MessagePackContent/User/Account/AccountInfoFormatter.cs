/*
 * Encodes an AccountInfo as a five-element MessagePack array: user id, name, character type,
 * inventory container and friends container, in that order. Each element goes to a formatter from
 * the resolver, so nested containers are written and read by their own formatters in the same
 * pass. Deserialize walks the array by position, fills locals, and builds the AccountInfo at the
 * end through its five-argument constructor. The element order here, the order in Serialize and
 * the constructor's parameter order must therefore all line up.
 */
using System;
using MessagePack;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.User.Account;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Account
{
    public sealed class AccountInfoFormatter : IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Account.AccountInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Account.AccountInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // Five elements fit the one-byte fixarray header, but that form only encodes counts up
            // to 15.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            offset += formatterResolver.GetFormatterWithVerify<System.Guid>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType>().Serialize(ref bytes, offset, value.CharacterType, formatterResolver);
            // The whole inventory, including every entry, is nested inside this one element.
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer>().Serialize(ref bytes, offset, value.InventoryItemModel, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainer>().Serialize(ref bytes, offset, value.Friends, formatterResolver);
            return offset - startOffset;
        }

        public global::GameCommonLibrary.MessagePackContent.User.Account.AccountInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil throws because AccountInfo is a struct and has no null form.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            System.Guid __UserId__ = default(System.Guid);
            string __UserName__ = default(string);
            // Missing elements keep these starting values: an array of only two elements yields
            // CharacterType.None plus default inventory and friends containers.
            global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType __CharacterType__ = global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType.None;
            global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer __InventoryItemModel__ = default(global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer);
            global::GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainer __Friends__ = default(global::GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainer);

            for (int i = 0; i < length; i++)
            {
                var key = i;

                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __CharacterType__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __InventoryItemModel__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Friends__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainer>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Trailing elements at index 5 and up are stepped over with ReadNextBlock,
                        // so the offset stays aligned for whatever follows this value.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize to that element's byte length, which moves offset to
                // the start of the next element.
                offset += readSize;
            }

            // Reports the total bytes consumed, so a caller reading an outer structure can
            // continue right after this account.
            readSize = offset - startOffset;

            return new global::GameCommonLibrary.MessagePackContent.User.Account.AccountInfo(__UserId__, __UserName__, __CharacterType__, __InventoryItemModel__, __Friends__);
        }
    }
}
