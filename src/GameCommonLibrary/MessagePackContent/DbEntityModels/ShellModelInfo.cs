/*
 * Holds only an ItemId and a name, which ShellModelInfoFormatter serializes as a two-element array
 * in Key order.
 */
using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    [MessagePackObject]
    public struct ShellModelInfo
    {
        [Key(0)] public readonly ItemId ModelId;
        [Key(1)] public readonly string ModelName;

        [SerializationConstructor]
        public ShellModelInfo(ItemId modelId, string modelName)
        {
            ModelId = modelId;
            ModelName = modelName;
        }
    }
}
