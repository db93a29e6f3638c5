/*
 * Declares a read-only medical item entry whose fields are set only through the attributed
 * constructor, with Key numbers zero to four giving each field's array slot.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable medical entry sent as a five-element array; note price sits before rarity at index
    /// three, unlike food.
    /// </summary>
    [MessagePackObject]
    public struct MedicalModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelHealthRecovery;
        /// <summary>
        /// Price is fractional while health recovery and rarity are integers, so a reader must take
        /// slot three as a double.
        /// </summary>
        [Key(3)] public readonly double ModelPrice;
        [Key(4)] public readonly int ModelRarity;

        [SerializationConstructor]
        public MedicalModelInfo(ItemId modelId,
                                string modelName,
                                int modelHealthRecovery,
                                double modelPrice,
                                int modelRarity)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelHealthRecovery = modelHealthRecovery;
            ModelPrice = modelPrice;
            ModelRarity = modelRarity;
        }
    }
}
