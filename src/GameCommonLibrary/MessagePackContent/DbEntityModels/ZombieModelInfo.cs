/*
 * Holds a zombie model as an immutable MessagePack record. Keys 0 to 8 have the same names and
 * types as in AnimalModelInfo, from ModelId through ModelAbilityTypeId, but there is no food loot
 * id, so the serialized array has nine positions.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct ZombieModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelHealth;
        [Key(3)] public readonly int ModelSpeed;
        [Key(4)] public readonly int ModelMeleeDamage;
        [Key(5)] public readonly int ModelRangedDamage;
        [Key(6)] public readonly int ModelRarity;
        [Key(7)] public readonly int ModelAttackTypeId;
        [Key(8)] public readonly int ModelAbilityTypeId;

        /// <summary>
        /// The parameters follow keys 0 to 8. The attack and ability type ids are int here, like in
        /// AnimalModelInfo.
        /// </summary>
        [SerializationConstructor]
        public ZombieModelInfo(ItemId modelId,
            string modelName,
            int modelHealth,
            int modelSpeed,
            int modelMeleeDamage,
            int modelRangedDamage,
            int modelRarity,
            int modelAttackTypeId,
            int modelAbilityTypeId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelHealth = modelHealth;
            ModelSpeed = modelSpeed;
            ModelMeleeDamage = modelMeleeDamage;
            ModelRangedDamage = modelRangedDamage;
            ModelRarity = modelRarity;
            ModelAttackTypeId = modelAttackTypeId;
            ModelAbilityTypeId = modelAbilityTypeId;
        }
    }
}
