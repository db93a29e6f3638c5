/*
 * Holds a shell pack model's id, name, rarity, price, shell count and unsigned shell type id as an
 * immutable MessagePack record, with the Key attributes fixing array positions 0 to 5.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct ShellPackModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        /// <summary>
        /// Price sits at key 3, before the shell count, so the constructor also takes it fourth.
        /// Serialized positions follow the keys, not the field types.
        /// </summary>
        [Key(3)] public readonly double ModelPrice;
        [Key(4)] public readonly int ModelShellCount;
        [Key(5)] public readonly uint ModelShellTypeId;

        [SerializationConstructor]
        public ShellPackModelInfo(ItemId modelId,
                                  string modelName,
                                  int modelRarity,
                                  double modelPrice,
                                  int modelShellCount,
                                  uint modelShellTypeId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            ModelPrice = modelPrice;
            ModelShellCount = modelShellCount;
            ModelShellTypeId = modelShellTypeId;
        }
    }
}
