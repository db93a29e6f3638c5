/*
 * Declares a read-only food-loot catalog entry whose fields are set once through the attributed
 * constructor, with the Key numbers zero to four fixing each field's array slot on the wire.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable food-loot entry sent as a five-element array, indices matching the constructor
    /// parameter order.
    /// </summary>
    [MessagePackObject]
    public struct FoodLootModelInfo
    {
        /// <summary>
        /// Keys run without gaps from zero, so the array has exactly five slots; a skipped number
        /// would be written as a nil placeholder.
        /// </summary>
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        [Key(3)] public readonly int ModelFoodLootComponentCount;
        /// <summary>
        /// Unsigned, to match ItemId.ConcreteId.
        /// </summary>
        [Key(4)] public readonly uint ModelFoodLootComponentId;

        /// <summary>
        /// The fields are readonly, so this attributed constructor is the only route
        /// deserialization has for setting them.
        /// </summary>
        [SerializationConstructor]
        public FoodLootModelInfo(ItemId modelId,
                                 string modelName,
                                 int modelRarity,
                                 int modelFoodLootComponentCount,
                                 uint modelFoodLootComponentId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            ModelFoodLootComponentCount = modelFoodLootComponentCount;
            ModelFoodLootComponentId = modelFoodLootComponentId;
        }
    }
}
