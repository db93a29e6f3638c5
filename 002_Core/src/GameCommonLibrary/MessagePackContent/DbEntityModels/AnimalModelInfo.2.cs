using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Stats of a creature type, stored as a positional MessagePack array. Keys 0 to 9 fix the wire
    /// order, so existing keys must not be renumbered.
    /// </summary>
    [MessagePackObject]
    public struct AnimalModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelHealth;
        [Key(3)] public readonly int ModelSpeed;
        [Key(4)] public readonly int ModelMeleeDamage;
        [Key(5)] public readonly int ModelRangedDamage;
        [Key(6)] public readonly int ModelRarity;
        [Key(7)] public readonly int ModelAttackTypeId;
        [Key(8)] public readonly int ModelAbilityTypeId;
        /// <summary>
        /// The only field that ZombieModelInfo lacks. It is unsigned, like the other
        /// cross-reference ids in these models.
        /// </summary>
        [Key(9)] public readonly uint ModelFoodLootId;
        
        [SerializationConstructor]
        public AnimalModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelHealth, int modelSpeed, int modelMeleeDamage, int modelRangedDamage, int modelRarity, int modelAttackTypeId, int modelAbilityTypeId, uint modelFoodLootId)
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
