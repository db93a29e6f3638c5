using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Describes a loot drop by count and component id. Keys 0 to 4 fix the wire order.
    /// </summary>
    [MessagePackObject]
    public struct FoodLootModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        [Key(3)] public readonly int ModelFoodLootComponentCount;
        /// <summary>
        /// Unsigned, to match ItemId.ConcreteId.
        /// </summary>
        [Key(4)] public readonly uint ModelFoodLootComponentId;
        
        [SerializationConstructor]
        public FoodLootModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelRarity, int modelFoodLootComponentCount, uint modelFoodLootComponentId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            ModelFoodLootComponentCount = modelFoodLootComponentCount;
            ModelFoodLootComponentId = modelFoodLootComponentId;
        }
    }
}
