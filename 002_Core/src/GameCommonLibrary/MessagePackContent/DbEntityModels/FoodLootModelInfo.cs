using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable food-loot entry sent as a five-element array, indices matching the constructor
    /// parameter order.
    /// </summary>
    [MessagePackObject(true)]
    public class FoodLootModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelRarity { get; }
        public int ModelFoodLootComponentCount { get; }
        public uint ModelFoodLootComponentId { get; }

        public FoodLootModelInfo(ItemId modelId,
                                 string modelName,
                                 int modelRarity,
                                 int modelFoodLootCount,
                                 uint modelFoodLootComponentId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            // The parameter name differs from the property name; only position links them, so the
            // formatter depends on order here.
            ModelFoodLootComponentCount = modelFoodLootCount;
            ModelFoodLootComponentId = modelFoodLootComponentId;
        }
    }
}
