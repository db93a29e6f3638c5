using GameCommonLibrary.MessagePackContent.Item;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels
{
    /// <summary>
    /// Immutable ammunition pack entry sent as a six-element array; the shell type id at index five
    /// is unsigned.
    /// </summary>
    [MessagePackObject(true)]
    public class ShellPackModelInfo
    {
        public ItemId ModelId { get; }
        public string ModelName { get; }
        public int ModelRarity { get; }
        public double ModelPrice { get; }
        public int ModelShellCount { get; }
        /// <summary>
        /// Unsigned like the weapon's shell type id, so both are written with WriteUInt32 and can
        /// be matched directly.
        /// </summary>
        public uint ModelShellTypeId { get; }

        public ShellPackModelInfo(ItemId modelId,
                                  string modelName,
                                  int modelRarity,
                                  double modelPrice,
                                  int modelShellCount,
                                  uint modelShellTypeId)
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
