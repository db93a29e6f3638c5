using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Describes a food item. Keys 0 to 5 fix the positional wire layout.
    /// </summary>
    [MessagePackObject]
    public struct FoodModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        [Key(3)] public readonly int ModelPointsAmount;
        [Key(4)] public readonly int ModelExpirationTime;
        /// <summary>
        /// Stored as a double, while ProductInfo.ProductPrice is an int.
        /// </summary>
        [Key(5)] public readonly double ModelPrice;
        
        [SerializationConstructor]
        public FoodModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelRarity, int modelPointsAmount, int modelExpirationTime, double modelPrice)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            ModelPointsAmount = modelPointsAmount;
            ModelExpirationTime = modelExpirationTime;
            ModelPrice = modelPrice;
        }
    }
}
