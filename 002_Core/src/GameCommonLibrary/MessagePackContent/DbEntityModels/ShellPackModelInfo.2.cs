using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Describes an ammo pack. Keys 0 to 5 fix the order on the wire.
    /// </summary>
    [MessagePackObject]
    public struct ShellPackModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        [Key(2)] public readonly int ModelRarity;
        [Key(3)] public readonly double ModelPrice;
        [Key(4)] public readonly int ModelShellCount;
        /// <summary>
        /// Unsigned, to match ItemId.ConcreteId.
        /// </summary>
        [Key(5)] public readonly uint ModelShellTypeId;
        
        [SerializationConstructor]
        public ShellPackModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName, int modelRarity, double modelPrice, int modelShellCount, uint modelShellTypeId)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelRarity = modelRarity;
            ModelPrice = modelPrice;
            ModelShellCount = modelShellCount;
            ModelShellTypeId = modelShellTypeId;
        }
    }
}
