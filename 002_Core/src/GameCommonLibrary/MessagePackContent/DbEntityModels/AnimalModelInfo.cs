using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable catalog entry for an animal; the formatter writes it as a ten-element array whose
    /// positions follow the constructor parameter order, not the property names.
    /// </summary>
    [MessagePackObject(true)]
    public class AnimalModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelHealth { get; }
        public int ModelSpeed { get; }
        public int ModelMeleeDamage { get; }
        public int ModelRangedDamage { get; }
        public int ModelRarity { get; }
        public int ModelAttackTypeId { get; }
        public int ModelAbilityTypeId { get; }
        /// <summary>
        /// Carried as unsigned, unlike the other numeric fields, and written with WriteUInt32 so
        /// negative values cannot occur on the wire.
        /// </summary>
        public uint ModelFoodLootId { get; }

        /// <summary>
        /// Parameter order must match the formatter's array indices zero to nine; reordering here
        /// without the formatter silently swaps fields.
        /// </summary>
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
