using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Describes a medical item. Price sits at key 3 and rarity at key 4, which is a different
    /// order from the food model.
    /// </summary>
    [MessagePackObject]
    public struct MedicalModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelHealthRecovery;
        [Key(3)] public readonly double ModelPrice;
        [Key(4)] public readonly int ModelRarity;
        
        [SerializationConstructor]
        public MedicalModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelHealthRecovery, double modelPrice, int modelRarity)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelHealthRecovery = modelHealthRecovery;
            ModelPrice = modelPrice;
            ModelRarity = modelRarity;
        }
    }
}
