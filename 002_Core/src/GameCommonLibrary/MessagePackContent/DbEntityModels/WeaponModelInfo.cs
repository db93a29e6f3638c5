using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable weapon entry sent as a ten-element array; reload speed and price are doubles, the
    /// shell type id is unsigned, the rest are ints.
    /// </summary>
    [MessagePackObject(true)]
    public class WeaponModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelDamage { get; }
        public int ModelParticleCount { get; }
        public int ModelShellCount { get; }
        public int ModelRpm { get; }
        public double ModelReloadSpeed { get; }
        public int ModelRarity { get; }
        public double ModelPrice { get; }
        /// <summary>
        /// Same unsigned type as ShellPackModelInfo.ModelShellTypeId, which lets a weapon be
        /// matched to its packs.
        /// </summary>
        public uint ModelShellTypeId { get; }

        /// <summary>
        /// Constructor order defines wire positions zero to nine; the formatter relies on it for
        /// both writing and reading.
        /// </summary>
        public WeaponModelInfo(ItemId modelId,
                               string modelName,
                               int modelDamage,
                               int modelParticleCount,
                               int modelShellCount,
                               int modelRpm,
                               double modelReloadSpeed,
                               int modelRarity,
                               double modelPrice,
                               uint modelShellTypeId)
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
