using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable food entry sent as a six-element array; the price travels as a double at index
    /// five.
    /// </summary>
    [MessagePackObject(true)]
    public class FoodModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelRarity { get; }
        public int ModelPointsAmount { get; }
        public int ModelExpirationTime { get; }
        /// <summary>
        /// Price is a double here, so any consumer comparing prices should expect floating-point
        /// values rather than whole units.
        /// </summary>
        public double ModelPrice { get; }

        public FoodModelInfo(ItemId modelId,
                             string modelName,
                             int modelRarity,
                             int modelPointsAmount,
                             int modelExpirationTime,
                             double modelPrice)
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
