/*
 * Checks that MessagePack messages shared with the server survive LZ4-compressed serialization and
 * come back equal. A static setup class registers the resolver chain once, and the test
 * constructor touches it before any test serializes. The Messages samples feed the
 * MessageRoundTrips theory one by one, and a nested AccountInfo gets a test of its own. AssertSame
 * walks both objects recursively through public fields, arrays and dictionaries down to leaf
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;
using GameCommonLibrary.MessagePackContent.Equipment;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Shop;
using GameCommonLibrary.MessagePackContent.User.Account;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Party;
using GameCommonLibrary.MessagePackContent.User.Rating;
using GameCommonLibrary.MessagePackContent.User.Recover;
using GameCommonLibrary.MessagePackContent.User.Search;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;
using MessagePack.Resolvers;
using MessagePack.Unity;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registers the resolver chain of PhotonService.Initialize once per process (the default
    /// resolver is global and can be set only once). Tests that serialize call Ensure first.
    /// </summary>
    public static class MessagePackSetup
    {
        /// <summary>
        /// A static constructor runs once per process, at the first use of the class.
        /// </summary>
        static MessagePackSetup()
        {
            // The composite asks the resolvers in this order, so generated formatters come before
            // the Unity, built-in, attribute and primitive ones.
            CompositeResolver.RegisterAndSetAsDefault(GeneratedResolver.Instance, UnityResolver.Instance,
                BuiltinResolver.Instance, AttributeFormatterResolver.Instance, PrimitiveObjectResolver.Instance);
        }

        /// <summary>
        /// Empty; calling it is enough to make the static constructor run first.
        /// </summary>
        public static void Ensure()
        {
        }
    }

    public class SerializationTests
    {
        private static readonly Guid UserId = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");
        private static readonly Guid OtherId = Guid.Parse("7c9e6679-7425-40de-944b-e07fc1f90ae7");
        private static readonly ItemId Rifle = new ItemId(ItemType.Weapon, 3);
        /// <summary>
        /// Two session objects, one for the user and one for a zombie, reused inside container and
        /// damage samples.
        /// </summary>
        private static readonly SessionObjectInfo Self = new SessionObjectInfo(UserId, new ItemId(ItemType.User, 0));
        private static readonly SessionObjectInfo Zombie = new SessionObjectInfo(OtherId, new ItemId(ItemType.Zombie, 2));

        public SerializationTests()
        {
            // Ensures the resolvers are registered before any test in this class serializes.
            MessagePackSetup.Ensure();
        }

        public static IEnumerable<object[]> Messages()
        {
            var position = new WorldPosition(55.7558f, 37.6173f);
            // The samples include null members, a negative health, nullable Guids with a null
            // entry, dictionaries and nested containers, so the comparison meets each of these
            // shapes.
            object[] samples =
            {
                Rifle,
                new ItemInfo(Rifle, true),
                new NetworkItemModelInfo(new ItemId(ItemType.Food, 4), 7),
                position,
                new CharacterUserType(CharacterType.Medic),
                new CharacterUserInfo(new CharacterUserType(CharacterType.Hunter), 80),
                new RangeRating(0, 25),
                new UserRatingInfoContainer(new[] { new UserRatingInfo(1, "ann", 300, UserId), new UserRatingInfo(2, "bob", 120, OtherId) }),
                new PlayerInfo(UserId, null, "ann", "Moscow", 3),
                new FriendInfo(OtherId, UserId, FriendStatus.Unconfirmed, "bob"),
                new PartyRequestInfo(PartyRequestStatus.UserAlreadyInTheParty),
                new PartyMemberInfo(OtherId, "bob", new PartyMemberStatusInfo(PartyMemberStatus.AwaitingVote)),
                new PartyMemberInfoContainer(new[] { new PartyMemberInfo(UserId, "ann", new PartyMemberStatusInfo(PartyMemberStatus.InParty)) }),
                new ShopModelInfo(Rifle, 1),
                new PurchaseInfo(PurchaseState.NotEnoughMoney),
                new ProductInfoContainer(new[] { new ProductInfo(Rifle, 500), new ProductInfo(new ItemId(ItemType.Ammo, 1), 20) }),
                new IAPStorePriceInfoContainer(new Dictionary<string, IAPProductInfo>
                {
                    ["coins_100"] = new IAPProductInfo("coins_100", 0.99, 100, "gp.coins_100", "as.coins_100", IAPProductType.Consumable),
                    ["no_ads"] = new IAPProductInfo("no_ads", 2.49, 1, "gp.no_ads", "as.no_ads", IAPProductType.NonConsumable),
                }),
                new EquipmentContainer(Rifle, null),
                new HealthInfo(-5),
                new RescuedPeopleInfo(12, StateOfRecovered.SevereHunger, 0.75f),
                new RecoveryModelInfo(new ItemId(ItemType.Recovery, 0), "shelter", 150, 2),
                new UserSessionIdContainer(new Guid?[] { UserId, null }),
                new UserLocationContainer(new Dictionary<Guid?, string> { [UserId] = "Moscow", [OtherId] = "Kazan" }),
                new SessionObjectInfoContainer(new[] { Self, Zombie }),
                new WorldObjectInstantiateInfo(new ItemId(ItemType.Zombie, 2), position),
                new WorldObjectInfoContainer(new[]
                {
                    new WorldObjectInfo(Self, position, new HealthInfo(100), Rifle),
                    new WorldObjectInfo(Zombie, new WorldPosition(55.7560f, 37.6180f), new HealthInfo(0), null),
                }),
                new DamageInfoContainer(new[]
                {
                    new DamageInfo(Self, new Vector3(0.5f, -1f, 2.25f), new[] { Zombie }),
                    new DamageInfo(Zombie, Vector3.forward, null),
                }),
            };
            foreach (var sample in samples)
            {
                // The type name comes first, so each theory case is labelled by its message type.
                // It is also the root of AssertSame's failure paths.
                yield return new[] { sample.GetType().Name, sample };
            }
        }

        [Theory]
        [MemberData(nameof(Messages))]
        public void MessageRoundTrips(string typeName, object message)
        {
            var type = message.GetType();
            // The non-generic API serializes with the runtime type. The parameter is typed object,
            // and a generic call would use object as the type.
            var bytes = LZ4MessagePackSerializer.NonGeneric.Serialize(type, message);
            var back = LZ4MessagePackSerializer.NonGeneric.Deserialize(type, bytes);
            AssertSame(message, back, typeName);
        }

        [Fact]
        public void AccountInfoRoundTripsCompressed()
        {
            // Inventory models in three states, inside a container that also carries the user id
            // and a number.
            var inventory = new InventoryItemModelContainer(UserId, new[]
            {
                new InventoryItemModel(Rifle, 1, InventoryItemState.Entered),
                new InventoryItemModel(new ItemId(ItemType.Ammo, 1), 120, InventoryItemState.Update),
                new InventoryItemModel(new ItemId(ItemType.Medical, 0), 3, InventoryItemState.Removed),
            }, 2500);
            // The second friend has a null id, so a null nested inside the account also has to
            // round-trip.
            var friends = new FriendsInfoContainer(
                new FriendInfo(OtherId, OtherId, FriendStatus.Approval, "bob"),
                new FriendInfo(Guid.Parse("16fd2706-8baf-433b-82eb-8c7fada847da"), null, FriendStatus.AwaitingApproval, "carol"));
            var account = new AccountInfo(UserId, "ann", CharacterType.Soldier, inventory, friends);
            // The generic API is used with AccountInfo as the compile-time type.
            var bytes = LZ4MessagePackSerializer.Serialize(account);
            AssertSame(account, LZ4MessagePackSerializer.Deserialize<AccountInfo>(bytes), nameof(AccountInfo));
        }

        /// <summary>Compares values field by field, arrays and maps element by element.</summary>
        private static void AssertSame(object expected, object actual, string path)
        {
            if (expected == null || actual == null)
            {
                // Null matches only null. A null on one side fails with the path, for example
                // "AccountInfo.<field>".
                Assert.True(expected == null && actual == null, path + ": one side is null");
                return;
            }
            var type = expected.GetType();
            // The types must match exactly, so a message that comes back as a different type fails
            // here.
            Assert.Equal(type, actual.GetType());
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid))
            {
                // Leaves are compared with Equals, so floats must come back with exactly the same
                // value. Boxed nullables arrive here as their underlying value or as null.
                Assert.True(expected.Equals(actual), $"{path}: expected {expected}, got {actual}");
            }
            else if (expected is IDictionary expectedMap)
            {
                // Entries are looked up by key, so their order does not matter. The path gains the
                // key, for example "…[coins_100]".
                var actualMap = (IDictionary)actual;
                Assert.Equal(expectedMap.Count, actualMap.Count);
                foreach (DictionaryEntry entry in expectedMap)
                {
                    Assert.True(actualMap.Contains(entry.Key), $"{path}: key {entry.Key} missing");
                    AssertSame(entry.Value, actualMap[entry.Key], $"{path}[{entry.Key}]");
                }
            }
            else if (expected is Array expectedArray)
            {
                // The lengths must match, and then elements are compared by index, so the order of
                // an array does matter.
                var actualArray = (Array)actual;
                Assert.Equal(expectedArray.Length, actualArray.Length);
                for (var i = 0; i < expectedArray.Length; i++)
                {
                    AssertSame(expectedArray.GetValue(i), actualArray.GetValue(i), $"{path}[{i}]");
                }
            }
            else
            {
                // Other types are compared through their public instance fields only.
                // Assert.NotEmpty makes a type with no public fields fail instead of passing with
                // nothing checked.
                var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
                Assert.NotEmpty(fields);
                foreach (var field in fields)
                {
                    AssertSame(field.GetValue(expected), field.GetValue(actual), path + "." + field.Name);
                }
            }
        }
    }
}
