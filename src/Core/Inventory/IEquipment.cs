/*
 * Maps each ItemType slot to an equipped ItemId and can be enumerated as slot and item pairs.
 * Equip and TakeOff report back through an optional bool callback, and OnChanged carries no
 * arguments.
 */
using System;
using System.Collections.Generic;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Inventory
{
    public interface IEquipment : IEnumerable<KeyValuePair<ItemType, ItemId>>
    {
        event Action OnChanged;

        ItemId this[ItemType i] { get; }

        void Equip(ItemType slot, ItemId item, Action<bool> callback = null);

        void TakeOff(ItemType slot, Action<bool> callback = null);

        bool IsEquip(ItemType slot);

        bool IsEquip(ItemId itemId);
    }
}
