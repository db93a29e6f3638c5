// Game server stand-in: the item catalogue, defined once. The client's ItemDatabase/ModelDatabase assets
// must carry the same ItemIds (Program prints this table at start).
using System.Collections.Generic;
using System.Linq;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Character;

namespace GameServer
{
    internal sealed class CatalogueEntry
    {
        public ItemId Id;
        public string Name;
        /// <summary>Store price per purchase; 0 = not sold.</summary>
        public int Price;
        /// <summary>How many items one purchase grants (ammo comes in boxes).</summary>
        public int PerPurchase = 1;
        /// <summary>Most items of this id one inventory holds.</summary>
        public int MaxCount = 999;
        /// <summary>Weapon/dog: damage per hit. Zombie: damage it strikes back with.</summary>
        public int Damage;
        /// <summary>World objects: starting health.</summary>
        public int Health = 1;
        /// <summary>Medical: health restored by one use.</summary>
        public int Heal;
        /// <summary>Weapon: the ammo it fires (one per shot).</summary>
        public ItemId? Ammo;
    }

    internal static class Catalogue
    {
        public static readonly ItemId Pistol = new ItemId(ItemType.Weapon, 2);
        public static readonly ItemId Rifle = new ItemId(ItemType.Weapon, 1);
        public static readonly ItemId PistolAmmo = new ItemId(ItemType.Ammo, 0);
        public static readonly ItemId RifleAmmo = new ItemId(ItemType.Ammo, 1);
        public static readonly ItemId AmmoPack = new ItemId(ItemType.AmmoPack, 0);
        public static readonly ItemId Food = new ItemId(ItemType.Food, 0);
        public static readonly ItemId MedKit = new ItemId(ItemType.Medical, 0);
        public static readonly ItemId Dog = new ItemId(ItemType.Dog, 0);
        public static readonly ItemId Walker = new ItemId(ItemType.Zombie, 0);
        public static readonly ItemId Runner = new ItemId(ItemType.Zombie, 1);
        public static readonly ItemId Deer = new ItemId(ItemType.Animal, 0);

        public const int StartMoney = 500;
        public const int MaxHealth = 100;
        public const int AdAward = 50;
        public const int RescueAward = 25;
        public const double ViewMetres = 1000;

        public static readonly CatalogueEntry[] Entries =
        {
            new CatalogueEntry { Id = Pistol, Name = "Pistol", Price = 100, MaxCount = 1, Damage = 25, Ammo = PistolAmmo },
            new CatalogueEntry { Id = Rifle, Name = "Rifle", Price = 300, MaxCount = 1, Damage = 40, Ammo = RifleAmmo },
            new CatalogueEntry { Id = PistolAmmo, Name = "Pistol ammo 9x19mm", Price = 15, PerPurchase = 30 },
            new CatalogueEntry { Id = RifleAmmo, Name = "Rifle ammo 5.56mm", Price = 25, PerPurchase = 30 },
            new CatalogueEntry { Id = AmmoPack, Name = "Ammo pack", MaxCount = 99 },
            new CatalogueEntry { Id = Food, Name = "Canned food", Price = 10, MaxCount = 99 },
            new CatalogueEntry { Id = MedKit, Name = "Med kit", Price = 40, MaxCount = 99, Heal = 30 },
            new CatalogueEntry { Id = Dog, Name = "Dog", Price = 250, MaxCount = 1, Damage = 20 },
            new CatalogueEntry { Id = Walker, Name = "Walker zombie", Health = 100, Damage = 10 },
            new CatalogueEntry { Id = Runner, Name = "Runner zombie", Health = 150, Damage = 15 },
            new CatalogueEntry { Id = Deer, Name = "Deer", Health = 50 },
            new CatalogueEntry { Id = User(CharacterType.None), Name = "Player (own agent, no class)", Health = MaxHealth },
            new CatalogueEntry { Id = User(CharacterType.Soldier), Name = "Player Soldier", Health = MaxHealth },
            new CatalogueEntry { Id = User(CharacterType.Medic), Name = "Player Medic", Health = MaxHealth },
            new CatalogueEntry { Id = User(CharacterType.Hunter), Name = "Player Hunter", Health = MaxHealth },
        };

        /// <summary>
        /// Inventory of a new account; the first weapon is equipped.
        /// </summary>
        public static readonly KeyValuePair<ItemId, int>[] StarterKit =
        {
            new KeyValuePair<ItemId, int>(Pistol, 1),
            new KeyValuePair<ItemId, int>(PistolAmmo, 60),
            new KeyValuePair<ItemId, int>(MedKit, 2),
        };

        /// <summary>
        /// Placed around a player's position when fewer than three creatures are in view:
        /// (item, metres north, metres east). The med kit lies within reach (about 10 m).
        /// </summary>
        public static readonly (ItemId Id, double North, double East)[] Pack =
        {
            (MedKit, 8, 6),
            (Food, -40, 30),
            (AmmoPack, 70, 70),
            (Rifle, -150, -120),
            (Walker, 120, 40),
            (Walker, -90, 150),
            (Walker, 200, -160),
            (Runner, -250, -60),
            (Deer, 60, -220),
        };

        /// <summary>
        /// Products the in-app store offers: id → (price, gold credited).
        /// </summary>
        public static readonly (string Id, double Price, int Gold)[] InAppProducts =
        {
            ("gold_100", 0.99, 100),
            ("gold_500", 3.99, 500),
            ("gold_1200", 7.99, 1200),
        };

        private static readonly Dictionary<ItemId, CatalogueEntry> ById = Entries.ToDictionary(e => e.Id);

        public static ItemId User(CharacterType type) => new ItemId(ItemType.User, (byte) type);

        public static CatalogueEntry Get(ItemId id) => ById.TryGetValue(id, out var entry) ? entry : null;

        public static int MaxCount(ItemId id) => Get(id)?.MaxCount ?? 999;

        public static bool IsCreature(ItemId id) => id.ItemType == ItemType.Zombie || id.ItemType == ItemType.Animal;

        /// <summary>
        /// Items lying in the world that a player can pick up.
        /// </summary>
        public static bool IsLoot(ItemId id) => id.ItemType == ItemType.Weapon || id.ItemType == ItemType.Ammo
            || id.ItemType == ItemType.AmmoPack || id.ItemType == ItemType.Food || id.ItemType == ItemType.Medical;
    }
}
