/*
 * MessagePack payload for an account. It holds the user id, name, character type, inventory
 * container and friends container under keys 0 to 4. Because the format is keyed by integers, the
 * key numbers and not the field names define the wire layout. Any change to them must match on
 * both the sending and the receiving side.
 */
using System;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Account
{
    [MessagePackObject]
    public struct AccountInfo
    {
        [Key(0)] public readonly Guid UserId;
        [Key(1)] public readonly string UserName;
        [Key(2)] public readonly CharacterType CharacterType;
        [Key(3)] public readonly InventoryItemModelContainer InventoryItemModel;
        [Key(4)] public readonly FriendsInfoContainer Friends;

        [SerializationConstructor]
        public AccountInfo(Guid userId, string userName, CharacterType characterType,
            InventoryItemModelContainer inventoryItemModel, FriendsInfoContainer friends)
        {
            UserId = userId;
            UserName = userName;
            CharacterType = characterType;
            InventoryItemModel = inventoryItemModel;
            Friends = friends;
        }

        public override string ToString()
        {
            // Prints only the id and the name. The character type, inventory and friends are left
            // out of the text.
            return $"UserId: {UserId} UserName {UserName}";
        }
    }
}
