/*
 * Holds ClientItem entries keyed by ItemId, along with an integer money amount, and raises events
 * when items or cash change. The add and update calls return bool, RemoveItem returns a
 * ClientItem, and GetItemsById returns a list.
 */
using System;
using System.Collections.Generic;
using Core.Inventory.Data;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Inventory
{
    public interface IInventory
    {
        event Action OnItemsChanged;

        event Action<int> OnCashChanged;

        Dictionary<ItemId, ClientItem> Items { get; }

        int Money { get; set; }

        ClientItem GetItem(ItemId id);

        bool AddItem(ItemId itemId, int count);

        bool AddItem(ClientItem item);

        bool UpdateItem(ItemId itemId, int count);

        ClientItem RemoveItem(ItemId itemId);

        List<ClientItem> GetItemsById(ItemId itemId);
    }
}
