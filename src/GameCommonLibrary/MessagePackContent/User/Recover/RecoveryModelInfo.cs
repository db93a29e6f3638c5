/*
 * MessagePack payload that describes a model offered for recovery: its ItemId, name, price and
 * rarity under keys 0 to 3. Price and rarity are plain ints with no range checks.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Recover
{
    [MessagePackObject]
    public struct RecoveryModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelPrice;
        [Key(3)] public readonly int ModelRarity;

        [SerializationConstructor]
        public RecoveryModelInfo(ItemId modelId, string modelName, int modelPrice, int modelRarity)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelPrice = modelPrice;
            ModelRarity = modelRarity;
        }
    }
}
