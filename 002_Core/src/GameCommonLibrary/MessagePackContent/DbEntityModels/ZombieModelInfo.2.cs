using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// The same layout as AnimalModelInfo without the food loot id at key 9, so the two structs are
    /// not interchangeable on the wire.
    /// </summary>
    [MessagePackObject]
    public struct ZombieModelInfo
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
        
        [SerializationConstructor]
        public ZombieModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelHealth, int modelSpeed, int modelMeleeDamage, int modelRangedDamage, int modelRarity, int modelAttackTypeId, int modelAbilityTypeId)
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
