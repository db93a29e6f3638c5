using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable zombie entry; same layout as AnimalModelInfo minus the food loot id, giving a
    /// nine-element array.
    /// </summary>
    [MessagePackObject(true)]
    public class ZombieModelInfo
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
        /// Positions zero to eight on the wire follow this parameter order exactly.
        /// </summary>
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
