using GameCommonLibrary.MessagePackContent.User.Animal;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// The smallest item model: just an id and a name, written as a two-element array.
    /// </summary>
    [MessagePackObject]
    public struct ShellModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly string ModelName;
        
        [SerializationConstructor]
        public ShellModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, string modelName)
        {
            ModelId = modelId;
            ModelName = modelName;
        }
    }
}
