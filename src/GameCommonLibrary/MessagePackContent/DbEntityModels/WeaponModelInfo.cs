/*
 * Holds a weapon model's id, name, damage, particle count, shell count, rpm, reload speed, rarity,
 * price and unsigned shell type id as an immutable MessagePack record. The Key attributes fix each
 * field's array position from 0 to 9, and the constructor takes the fields in the same order.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct WeaponModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelDamage;
        [Key(3)] public readonly int ModelParticleCount;
        [Key(4)] public readonly int ModelShellCount;
        [Key(5)] public readonly int ModelRpm;
        [Key(6)] public readonly double ModelReloadSpeed;
        [Key(7)] public readonly int ModelRarity;
        [Key(8)] public readonly double ModelPrice;
        /// <summary>
        /// This field and ModelShellCount have the same names and types (uint and int) as the
        /// matching fields in ShellPackModelInfo.
        /// </summary>
        [Key(9)] public readonly uint ModelShellTypeId;

        /// <summary>
        /// The ten parameters include doubles at keys 6 and 8 and ints at several keys. Swapping
        /// two arguments of the same type still compiles, so callers must keep key order.
        /// </summary>
        [SerializationConstructor]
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
