/*
 * Holds a food model's id, name, rarity, points amount, expiration time and price as an immutable
 * MessagePack record. FoodModelInfoFormatter serializes it as a six-element array in Key order.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct FoodModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        [Key(3)] public readonly int ModelPointsAmount;
        [Key(4)] public readonly int ModelExpirationTime;
        /// <summary>
        /// Price is the only double in this record and is written with WriteDouble; every other
        /// numeric field is an integer.
        /// </summary>
        [Key(5)] public readonly double ModelPrice;

        /// <summary>
        /// The parameter order matches keys 0 to 5, and the formatter passes its decoded values in
        /// that order.
        /// </summary>
        [SerializationConstructor]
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
