using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Smallest entry: only id and name, written as a two-element array.
    /// </summary>
    [MessagePackObject(true)]
    public class ShellModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }

        public ShellModelInfo(ItemId modelId, string modelName)
        {
            ModelId = modelId;
            ModelName = modelName;
        }
    }
}
