using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable medical entry sent as a five-element array; note price sits before rarity at index
    /// three, unlike food.
    /// </summary>
    [MessagePackObject(true)]
    public class MedicalModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelHealthRecovery { get; }
        public double ModelPrice { get; }
        public int ModelRarity { get; }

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
