using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Describes a weapon. Keys 0 to 9 define the array layout, and renumbering them breaks data
    /// already written.
    /// </summary>
    [MessagePackObject]
    public struct WeaponModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelDamage;
        [Key(3)] public readonly int ModelParticleCount;
        [Key(4)] public readonly int ModelShellCount;
        /// <summary>
        /// An int, whereas the reload speed below is a double.
        /// </summary>
        [Key(5)] public readonly int ModelRpm;
        [Key(6)] public readonly double ModelReloadSpeed;
        [Key(7)] public readonly int ModelRarity;
        [Key(8)] public readonly double ModelPrice;
        [Key(9)] public readonly uint ModelShellTypeId;
        
        [SerializationConstructor]
        public WeaponModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelDamage, int modelParticleCount, int modelShellCount, int modelRpm, double modelReloadSpeed, int modelRarity, double modelPrice, uint modelShellTypeId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelDamage = modelDamage;
            ModelParticleCount = modelParticleCount;
            ModelShellCount = modelShellCount;
            ModelRpm = modelRpm;
            ModelReloadSpeed = modelReloadSpeed;
            ModelRarity = modelRarity;
            ModelPrice = modelPrice;
            ModelShellTypeId = modelShellTypeId;
        }
    }
}
