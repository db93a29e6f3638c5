/*
 * The wire shape of an item and its count. MessagePack serializes it as a two-element array in Key
 * order, with the identifier first and the count second.
 */
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [MessagePackObject]
    public struct NetworkItemModelInfo
    {
        [Key(0)] public readonly GameCommonLibrary.MessagePackContent.Item.ItemId ModelId;
        [Key(1)] public readonly int ItemCount;

        [SerializationConstructor]
        public NetworkItemModelInfo(GameCommonLibrary.MessagePackContent.Item.ItemId modelId, int itemCount)
        {
            ModelId = modelId;
            ItemCount = itemCount;
        }
    }
}
