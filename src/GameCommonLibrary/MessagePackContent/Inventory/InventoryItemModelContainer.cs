/*
 * Holds one user's inventory: the user id, every entry as an InventoryItemModel, and a money
 * amount. MessagePack serializes it as a three-element array in Key order.
 */
using System;
using System.Linq;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Inventory
{
    [MessagePackObject]
    public struct InventoryItemModelContainer
    {
        [Key(0)] public readonly Guid UserId;
        [Key(1)] public readonly InventoryItemModel[] InventoryItemModels;
        [Key(2)] public readonly int Money;

        [SerializationConstructor]
        public InventoryItemModelContainer(Guid userId, InventoryItemModel[] inventoryItemModels, int money)
        {
            InventoryItemModels = inventoryItemModels;
            UserId = userId;
            Money = money;
        }

        /// <summary>
        /// Prints a header line with the entry count, then each entry's own ToString on a separate
        /// line.
        /// </summary>
        public override string ToString()
        {
            return string.Format("User ID: {0} InventoryItemModels: {1}\n{2}", UserId.ToString(),
                InventoryItemModels.Length, string.Join("\n", InventoryItemModels.Select(im => im.ToString()).ToArray()));
        }
    }
}
