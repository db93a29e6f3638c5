/*
 * Supplies MessagePack formatters for a fixed set of shared game content types. GeneratedResolver
 * answers GetFormatter<T> from a per-type static cache. That cache's initializer passes typeof(T)
 * to GeneratedResolverGetFormatterHelper, which maps it through a Type-to-index dictionary and a
 * switch to a newly built formatter. A type missing from the table yields a null formatter, so
 * callers must treat null as "not handled here". Types that convert to and from byte or int by
 * cast are written as one MessagePack integer. ItemIdFormatter writes an ItemId as a two-element
 * array and reads it back by position.
 */
namespace MessagePack.Resolvers
{
    using System;
    using MessagePack;

    /// <summary>
    /// Stateless resolver: all per-type state lives in the nested FormatterCache&lt;T&gt;, so one
    /// shared instance serves every type and every thread.
    /// </summary>
    public class GeneratedResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance; callers reach the
        /// resolver through it, typed as the interface.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedResolver();

        private GeneratedResolver()
        {
        }

        /// <summary>
        /// Costs one static field read per call once FormatterCache&lt;T&gt; has been initialised
        /// for that T. The first call for a given T triggers the table lookup. Returns null for
        /// types this resolver does not cover.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.formatter;
        }

        /// <summary>
        /// The CLR creates a separate closed class, with its own static field, for each T used. Its
        /// static constructor runs at most once per T and is thread-safe, so each T gets at most
        /// one formatter instance for the process lifetime.
        /// </summary>
        private static class FormatterCache<T>
        {
            /// <summary>
            /// Stays null when typeof(T) is not in the helper's table, which is how GetFormatter
            /// reports "unsupported" without throwing.
            /// </summary>
            public static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> formatter;

            static FormatterCache()
            {
                // The helper works on a runtime Type and returns object, so one non-generic switch
                // can serve every T. The result has to be cast back below.
                var f = GeneratedResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    // The cast relies on the rule that each table index builds a formatter for
                    // exactly the keyed type. If an entry is mismatched, the cast throws inside
                    // the static constructor, and the CLR turns that into a
                    // TypeInitializationException on every later use of that T.
                    formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }
}

#pragma warning disable 219
#pragma warning disable 162

namespace MessagePack.Resolvers
{
    using System;
    using MessagePack;

    /// <summary>
    /// Maps a runtime Type to a freely constructed formatter in two steps: a dictionary turns the
    /// Type into a small integer, then a switch on that integer creates the formatter. The two
    /// tables must stay in step: each value in lookup needs a matching case that builds a formatter
    /// for that same type.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Type-to-index table; matching is by exact Type, so closed generics such as
        /// Nullable&lt;ItemId&gt; and ItemId[] are separate keys from their element type. It is
        /// filled once in the static constructor and only read afterwards.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        static GeneratedResolverGetFormatterHelper()
        {
            // The capacity of 67 matches the number of entries, indexes 0 through 66, so the
            // dictionary does not grow while being filled. Adding an entry means raising the
            // capacity, taking the next free index and adding the matching case. A duplicate Type
            // key would make the collection initializer throw, which fails the whole class's type
            // initialisation.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(67)
            {
                {typeof(Nullable<global::GameCommonLibrary.MessagePackContent.Item.ItemId>), 0 },
                {typeof(global::System.Collections.Generic.Dictionary<string, global::GameCommonLibrary.MessagePackContent.Shop.IAPProductInfo>), 1 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Friends.FriendInfo[]), 2 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfo[]), 3 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfo[]), 4 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.ProductInfo[]), 5 },
                {typeof(global::System.Collections.Generic.Dictionary<Nullable<System.Guid>, string>), 6 },
                {typeof(Nullable<System.Guid>[]), 7 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfo[]), 8 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.Damage.DamageInfo[]), 9 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfo[]), 10 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel[]), 11 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Item.ItemType), 12 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.IAPProductType), 13 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType), 14 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Friends.FriendStatus), 15 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatus), 16 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatus), 17 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecovered), 18 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.PurchaseState), 19 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState), 20 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Item.ItemId), 21 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Equipment.EquipmentContainer), 22 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Item.ItemInfo), 23 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.IAPProductInfo), 24 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.IAPStorePriceInfoContainer), 25 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Recover.RecoveryModelInfo), 26 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Character.CharacterUserType), 27 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Character.CharacterUserInfo), 28 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Friends.FriendInfo), 29 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainer), 30 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatusInfo), 31 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfo), 32 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfoContainer), 33 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestInfo), 34 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Rating.RangeRating), 35 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Recover.RescuedPeopleInfo), 36 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfo), 37 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfoContainer), 38 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.Code.NetworkItemModelInfo), 39 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.AnimalModelInfo), 40 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.FoodLootModelInfo), 41 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.FoodModelInfo), 42 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.MedicalModelInfo), 43 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.ShellModelInfo), 44 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.ShellPackModelInfo), 45 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.WeaponModelInfo), 46 },
                {typeof(global::GameCommonLibrary.MessagePackContent.DbEntityModels.ZombieModelInfo), 47 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Search.PlayerInfo), 48 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.ProductInfo), 49 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.ProductInfoContainer), 50 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.PurchaseInfo), 51 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Shop.ShopModelInfo), 52 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.UserLocationName.UserLocationContainer), 53 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.UserLocationName.UserSessionIdContainer), 54 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.Health.HealthInfo), 55 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfo), 56 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.Damage.DamageInfo), 57 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.Damage.DamageInfoContainer), 58 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.WOP.WorldPosition), 59 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfo), 60 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfoContainer), 61 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfoContainer), 62 },
                {typeof(global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfo), 63 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel), 64 },
                {typeof(global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainer), 65 },
                {typeof(global::GameCommonLibrary.MessagePackContent.User.Account.AccountInfo), 66 },
            };
        }

        /// <summary>
        /// Returns a new formatter on every call, or null for an unknown type. In the code shown it
        /// is called only from FormatterCache&lt;T&gt;'s static constructor, so each formatter is
        /// still built just once per T. Example: typeof(ItemId) finds 21 and returns an
        /// ItemIdFormatter; typeof(ItemId?) finds 0 and returns NullableFormatter&lt;ItemId&gt;.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            int key;
            // TryGetValue avoids an exception for types outside the table; a null here becomes the
            // null cache entry in FormatterCache<T>.
            if (!lookup.TryGetValue(t, out key)) return null;

            // Cases 0–11 reuse the library's generic nullable, dictionary and array formatters,
            // closed over content types. Cases 12 and up use the type-specific formatters declared
            // in the namespaces below.
            switch (key)
            {
                // The nullable wrapper handles the nil case itself and leaves the inner ItemId to
                // a formatter obtained through a resolver, which in this resolver is case 21.
                case 0: return new MessagePack.Formatters.NullableFormatter<global::GameCommonLibrary.MessagePackContent.Item.ItemId>();
                // Values of this dictionary are IAPProductInfo, which needs case 24 to be
                // resolvable when the dictionary's entries are processed.
                case 1: return new MessagePack.Formatters.DictionaryFormatter<string, global::GameCommonLibrary.MessagePackContent.Shop.IAPProductInfo>();
                // Array cases 2–11 each pair with an element-type case further down, for example
                // FriendInfo at 29 and InventoryItemModel at 64. Keep both when editing either
                // one.
                case 2: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.User.Friends.FriendInfo>();
                case 3: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfo>();
                case 4: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfo>();
                case 5: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.Shop.ProductInfo>();
                // The key type here is the nullable Guid, so this entry matches Dictionary<Guid?,
                // string> only, not Dictionary<Guid, string>.
                case 6: return new MessagePack.Formatters.DictionaryFormatter<System.Guid?, string>();
                case 7: return new MessagePack.Formatters.ArrayFormatter<System.Guid?>();
                case 8: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfo>();
                case 9: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.World.Damage.DamageInfo>();
                case 10: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfo>();
                case 11: return new MessagePack.Formatters.ArrayFormatter<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModel>();
                // Cases 12–20 build the cast-based formatters defined below, each of which writes
                // its value as a single integer.
                case 12: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item.ItemTypeFormatter();
                case 13: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.IAPProductTypeFormatter();
                case 14: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Character.CharacterTypeFormatter();
                case 15: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Friends.FriendStatusFormatter();
                case 16: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatusFormatter();
                case 17: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatusFormatter();
                case 18: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecoveredFormatter();
                case 19: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.PurchaseStateFormatter();
                case 20: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory.InventoryItemStateFormatter();
                // ItemId's formatter writes a nested array and asks the resolver for ItemType's
                // formatter, so case 12 must stay resolvable too.
                case 21: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item.ItemIdFormatter();
                case 22: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Equipment.EquipmentContainerFormatter();
                case 23: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item.ItemInfoFormatter();
                case 24: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.IAPProductInfoFormatter();
                case 25: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.IAPStorePriceInfoContainerFormatter();
                case 26: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Recover.RecoveryModelInfoFormatter();
                case 27: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Character.CharacterUserTypeFormatter();
                case 28: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Character.CharacterUserInfoFormatter();
                case 29: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Friends.FriendInfoFormatter();
                case 30: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Friends.FriendsInfoContainerFormatter();
                case 31: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatusInfoFormatter();
                case 32: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfoFormatter();
                case 33: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyMemberInfoContainerFormatter();
                case 34: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party.PartyRequestInfoFormatter();
                case 35: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Rating.RangeRatingFormatter();
                case 36: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Recover.RescuedPeopleInfoFormatter();
                case 37: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfoFormatter();
                case 38: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Rating.UserRatingInfoContainerFormatter();
                case 39: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.Code.NetworkItemModelInfoFormatter();
                case 40: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.AnimalModelInfoFormatter();
                case 41: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.FoodLootModelInfoFormatter();
                case 42: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.FoodModelInfoFormatter();
                case 43: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.MedicalModelInfoFormatter();
                case 44: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.ShellModelInfoFormatter();
                case 45: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.ShellPackModelInfoFormatter();
                case 46: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.WeaponModelInfoFormatter();
                case 47: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.DbEntityModels.ZombieModelInfoFormatter();
                case 48: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Search.PlayerInfoFormatter();
                case 49: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.ProductInfoFormatter();
                case 50: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.ProductInfoContainerFormatter();
                case 51: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.PurchaseInfoFormatter();
                case 52: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop.ShopModelInfoFormatter();
                case 53: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.UserLocationName.UserLocationContainerFormatter();
                case 54: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.UserLocationName.UserSessionIdContainerFormatter();
                case 55: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.Health.HealthInfoFormatter();
                case 56: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfoFormatter();
                case 57: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.Damage.DamageInfoFormatter();
                case 58: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.Damage.DamageInfoContainerFormatter();
                case 59: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOP.WorldPositionFormatter();
                case 60: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfoFormatter();
                case 61: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfoContainerFormatter();
                case 62: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInfoContainerFormatter();
                case 63: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.World.WOI.WorldObjectInstantiateInfoFormatter();
                case 64: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelFormatter();
                case 65: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory.InventoryItemModelContainerFormatter();
                case 66: return new MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Account.AccountInfoFormatter();
                // Keeps the switch total: any index without a case gives the same null result as
                // an unknown Type.
                default: return null;
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 162


#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 162

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item
{
    using System;
    using MessagePack;

    /// <summary>
    /// Sends an ItemType as its numeric value cast to byte and rebuilds it by casting the read byte
    /// back. The resolver argument is not needed because no nested value is written.
    /// </summary>
    public sealed class ItemTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Item.ItemType>
    {

        /// <summary>
        /// Returns the number of bytes written. With MessagePack's compact integer forms this is 1
        /// for values 0–127 and 2 for 128–255, so callers advance their offset by the result, not
        /// by a fixed 1.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Item.ItemType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        /// <summary>
        /// readSize is set by ReadByte to the bytes consumed, so the caller's offset moves past
        /// however many bytes the integer used.
        /// </summary>
        public global::GameCommonLibrary.MessagePackContent.Item.ItemType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            return (global::GameCommonLibrary.MessagePackContent.Item.ItemType)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop
{
    using System;
    using MessagePack;

    /// <summary>
    /// Unlike the other cast-based formatters here, this one uses Int32. The wire value can then
    /// exceed byte range, and reader and writer must agree on that width.
    /// </summary>
    public sealed class IAPProductTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Shop.IAPProductType>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Shop.IAPProductType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // WriteInt32 chooses the shortest MessagePack integer form for the value, so the
            // returned size varies from 1 to 5 bytes.
            return global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, (int)value);
        }

        public global::GameCommonLibrary.MessagePackContent.Shop.IAPProductType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Reads any MessagePack integer that fits in Int32 and casts it back. The result is
            // whatever number was sent, whether or not it names a defined value.
            return (global::GameCommonLibrary.MessagePackContent.Shop.IAPProductType)global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
        }
    }


    /// <summary>
    /// Same byte-cast scheme as ItemTypeFormatter, applied to PurchaseState.
    /// </summary>
    public sealed class PurchaseStateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Shop.PurchaseState>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Shop.PurchaseState value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The cast to byte sets the wire range at 0–255. The matching Deserialize reads with
            // ReadByte, so both sides must use this same width.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.Shop.PurchaseState Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Casting the read byte back accepts any byte value; no range check is made against
            // the type's defined members.
            return (global::GameCommonLibrary.MessagePackContent.Shop.PurchaseState)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Character
{
    using System;
    using MessagePack;

    /// <summary>
    /// Same byte-cast scheme, for CharacterType.
    /// </summary>
    public sealed class CharacterTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // The returned byte count is added by the caller to its offset, for example inside an
            // enclosing array formatter.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // readSize reports the bytes consumed so an enclosing formatter can continue at the
            // next element.
            return (global::GameCommonLibrary.MessagePackContent.User.Character.CharacterType)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Friends
{
    using System;
    using MessagePack;

    /// <summary>
    /// Same byte-cast scheme, for FriendStatus.
    /// </summary>
    public sealed class FriendStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Friends.FriendStatus>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Friends.FriendStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Written as a single MessagePack integer; the formatter resolver argument goes
            // unused.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.User.Friends.FriendStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The read value becomes FriendStatus by cast alone.
            return (global::GameCommonLibrary.MessagePackContent.User.Friends.FriendStatus)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Party
{
    using System;
    using MessagePack;

    /// <summary>
    /// Same byte-cast scheme, for PartyMemberStatus.
    /// </summary>
    public sealed class PartyMemberStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatus>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writes the numeric value cast to byte and returns the encoded length.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The cast back is unchecked against the defined members, as in the other cast-based
            // formatters.
            return (global::GameCommonLibrary.MessagePackContent.User.Party.PartyMemberStatus)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }

    /// <summary>
    /// Same byte-cast scheme, for PartyRequestStatus.
    /// </summary>
    public sealed class PartyRequestStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatus>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writes the numeric value cast to byte and returns the encoded length.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Reads one integer in byte range and casts it to PartyRequestStatus.
            return (global::GameCommonLibrary.MessagePackContent.User.Party.PartyRequestStatus)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.User.Recover
{
    using System;
    using MessagePack;

    /// <summary>
    /// Same byte-cast scheme, for StateOfRecovered.
    /// </summary>
    public sealed class StateOfRecoveredFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecovered>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecovered value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writes the numeric value cast to byte and returns the encoded length.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecovered Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Reads one integer in byte range and casts it to StateOfRecovered.
            return (global::GameCommonLibrary.MessagePackContent.User.Recover.StateOfRecovered)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Inventory
{
    using System;
    using MessagePack;

    /// <summary>
    /// Same byte-cast scheme, for InventoryItemState.
    /// </summary>
    public sealed class InventoryItemStateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState>
    {

        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writes the numeric value cast to byte and returns the encoded length.
            return global::MessagePack.MessagePackBinary.WriteByte(ref bytes, offset, (byte)value);
        }

        public global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Reads one integer in byte range and casts it to InventoryItemState.
            return (global::GameCommonLibrary.MessagePackContent.Inventory.InventoryItemState)global::MessagePack.MessagePackBinary.ReadByte(bytes, offset, out readSize);
        }
    }
}

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Item
{
    using System;
    using MessagePack;

    /// <summary>
    /// Encodes ItemId positionally: index 0 is ItemType, index 1 is ConcreteId. Reordering them
    /// changes the wire format for every reader and writer.
    /// </summary>
    public sealed class ItemIdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::GameCommonLibrary.MessagePackContent.Item.ItemId>
    {
        public int Serialize(ref byte[] bytes, int offset, global::GameCommonLibrary.MessagePackContent.Item.ItemId value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Kept so the method can return the total bytes written, not just the last field's
            // size.
            var startOffset = offset;
            // The fixed-array header declares exactly two elements. A header for a count this
            // small is one byte, and its size is added so the next write starts after it.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // ItemType goes through the resolver rather than a direct write, so whatever formatter
            // the resolver holds for ItemType decides its encoding. With this resolver that is
            // ItemTypeFormatter.
            offset += formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemType>().Serialize(ref bytes, offset, value.ItemType, formatterResolver);
            // ConcreteId is written as an unsigned 32-bit MessagePack integer in its shortest
            // form.
            offset += global::MessagePack.MessagePackBinary.WriteUInt32(ref bytes, offset, value.ConcreteId);
            // Example: an ItemType with value 3 and ConcreteId 100 encode as 1 header byte, 1 byte
            // and 1 byte, so this returns 3.
            return offset - startOffset;
        }

        public global::GameCommonLibrary.MessagePackContent.Item.ItemId Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // ItemId is built through a constructor and has no null form here, so a nil in the
            // stream is rejected with an exception instead of producing a default ItemId.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            // The header's element count drives the loop below. readSize holds the header's own
            // length here and is reused for each element afterwards.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults cover short arrays: a one-element array leaves ConcreteId at 0, and an
            // empty array leaves both fields at their default.
            global::GameCommonLibrary.MessagePackContent.Item.ItemType __ItemType__ = default(global::GameCommonLibrary.MessagePackContent.Item.ItemType);
            uint __ConcreteId__ = default(uint);
           
            // Each element's position is its key, so fields are matched by index rather than by
            // name.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                
                // Elements past index 1 fall to the default branch. An array of three elements
                // still deserialises, with its third element read and discarded.
                switch (key)
                {
                    case 0:
                        __ItemType__ = formatterResolver.GetFormatterWithVerify<global::GameCommonLibrary.MessagePackContent.Item.ItemType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ConcreteId__ = global::MessagePack.MessagePackBinary.ReadUInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures the unknown element whatever its type, so offset
                        // can skip past it without interpreting it.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize, so the offset always advances past exactly one
                // element per loop pass.
                offset += readSize;
            }

            // Overwrites the per-element size with the total consumed from startOffset, which is
            // what the caller's out parameter needs.
            readSize = offset - startOffset;

            // The struct is built only after every element has been read, so the constructor
            // always receives both values together, defaults included.
            return new global::GameCommonLibrary.MessagePackContent.Item.ItemId(__ItemType__, __ConcreteId__);
        }
    }

}
