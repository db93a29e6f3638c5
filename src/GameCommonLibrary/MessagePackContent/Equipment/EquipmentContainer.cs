/*
 * Holds two item identifiers, either of which may be null. MessagePack sends them as a two-element
 * array in Key order, and neither field can change after construction.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Equipment
{
    [MessagePackObject]
    public struct EquipmentContainer
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId? WeaponId;
        [Key(1)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId? DogId;
        
        [SerializationConstructor]
        public EquipmentContainer(GameCommonLibrary.MessagePackContent.Item.ItemId? weaponId, GameCommonLibrary.MessagePackContent.Item.ItemId? dogId)
        {
            WeaponId = weaponId;
            DogId = dogId;
        }
    }
}
