/*
 * Item categories as bytes with implicit values, Weapon at 0 through Money at 13, so inserting a
 * member shifts every later value.
 */
namespace GameCommonLibrary.MessagePackContent.Item
{
    public enum ItemType : byte
    {
        Weapon,
        Ammo,
        AmmoPack,
        Food,
        FoodLoot,
        Medical,
        Other,
        User,
        Zombie,
        Animal,
        Match,
        Dog,
        Recovery,
        Money
    }
}
