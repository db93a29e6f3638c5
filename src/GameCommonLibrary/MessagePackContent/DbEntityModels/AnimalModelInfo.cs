/*
 * Holds an animal model's id, name, combat stats, rarity, attack and ability type ids and a food
 * loot id as an immutable MessagePack record. Each field's Key index is its position in the
 * serialized array, and AnimalModelInfoFormatter writes and reads the fields in that order, 0 to
 * 9.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct AnimalModelInfo
    {
        /// <summary>
        /// Keys 0 to 9 are array positions. Renumbering or inserting one changes the wire layout,
        /// so the formatter's header count of 10 and its switch cases must change with it.
        /// </summary>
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
        /// This is the only unsigned field here; the formatter writes it with WriteUInt32 and reads
        /// it with ReadUInt32.
        /// </summary>
        [Key(9)] public readonly uint ModelFoodLootId;

        /// <summary>
        /// MessagePack builds the struct through this constructor. The formatter passes its decoded
        /// values in key order, which is also the parameter order.
        /// </summary>
        [SerializationConstructor]
        public AnimalModelInfo(ItemId modelId,
            string modelName,
            int modelHealth,
            int modelSpeed,
            int modelMeleeDamage,
            int modelRangedDamage,
            int modelRarity,
            int modelAttackTypeId,
            int modelAbilityTypeId,
            uint modelFoodLootId)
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
            ModelFoodLootId = modelFoodLootId;
        }
    }
}
