/*
 * Holds the client's items keyed by ItemId, plus a money balance. Item changes raise
 * OnItemsChanged, and every Money assignment raises OnCashChanged. Adding an existing id replaces
 * the entry, updating changes the count in place, and a missing id makes lookups return null.
 * Clear raises no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Inventory
{
	public class ClientInventory : IInventory
	{
		private int _currentMoney;
		private readonly Dictionary<ItemId, ClientItem> _inventoryItems = new Dictionary<ItemId, ClientItem>();
		
		public Dictionary<ItemId, ClientItem> Items
		{
			get { return _inventoryItems; }
		}

		public int ItemsCount
		{
			get { return Items.Count; }
		}

		public int Money
		{
			get { return _currentMoney; }
			set
			{
				// Notifies on every assignment, even when the amount is unchanged.
				_currentMoney = value;
				var del = OnCashChanged;
				if (del != null) del(_currentMoney);
			}
		}

		public event Action OnItemsChanged;
		public event Action<int> OnCashChanged;

		public bool AddItem(ItemId itemId, int count)
		{
			var newItem = new ClientItem(itemId.ItemType, itemId.ConcreteId, 0) { Count = count };
			return AddItem(newItem);
		}

		public bool AddItem(ClientItem item)
		{
			if (item != null)
			{
				// The old entry is replaced, not summed: adding a count of 3 to an id holding 5
				// leaves 3.
				if (Items.ContainsKey(item.Id))
				{
					Items.Remove(item.Id);
				}
				Items.Add(item.Id, item);
				if (OnItemsChanged != null)
					OnItemsChanged();
			}
			// Returns false only for a null item.
			return item != null;
		}

		public bool UpdateItem(ItemId itemId, int count)
		{
			ClientItem item;
			if (Items.TryGetValue(itemId, out item))
			{
				// Changes the shared ClientItem instance, so anyone holding it sees the new count.
				item.Count = count;
				if (OnItemsChanged != null)
				{
					OnItemsChanged();
				}
				return true;
			}
			UniLogger.LogErrorFormat(UniLogCategory.Inventory, "Can't update inventory item, inventory not contain item. ItemType: {0}, Id: {1}, Count: {2}", itemId.ItemType, itemId.ConcreteId, count);
			return false;
		}

		public ClientItem RemoveItem(ItemId itemId)
		{
			ClientItem item = GetItem(itemId);
			if (item != null)
			{
				Items.Remove(itemId);
				if (OnItemsChanged != null)
					OnItemsChanged();
			}
			return item;
		}

		public List<ClientItem> GetItemsById(ItemId itemId)
		{
			// Items added through AddItem are keyed by their own Id, so the list holds at most one
			// of them.
			return Items.Where(c => c.Value.Id.Equals(itemId)).Select(c => c.Value).ToList();
		}

		public ClientItem GetItem(ItemId id)
		{
			ClientItem item;
			try
			{
				// A missing key throws, and the bare catch turns that, or any other exception,
				// into null.
				item = Items[id];
			}
			catch
			{
				return null;
			}
			return item;
		}

		public void Clear()
		{
			// Listeners are not notified of the clear.
			Items.Clear();
		}
	}
}
