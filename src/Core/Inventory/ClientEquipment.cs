/*
 * Tracks which item is in each equipment slot, keyed by ItemType. The local dictionary changes
 * only through server equipment updates, which reconcile the weapon and dog slots. Equip and
 * TakeOff only send requests and raise OnChanged at once, before the server answers. An empty slot
 * reads as a default ItemId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using GameCommonLibrary.MessagePackContent.Equipment;
using GameCommonLibrary.MessagePackContent.Item;

namespace Core.Inventory
{
	public class ClientEquipment : IEquipment, IEnumerable<KeyValuePair<ItemType, ItemId>>
	{
		private readonly Dictionary<ItemType, ItemId> _equipment;
		private readonly PhotonService _photonService;

		public event Action OnChanged;

		public ClientEquipment(PhotonService photonService)
		{
			_equipment = new Dictionary<ItemType, ItemId>();
			_photonService = photonService;
			_photonService.RegisterEventHandler(new UserEquipmentUpdateHandler(OnEquipmentUpdate));
		}

		public ItemId this[ItemType i]
		{
			// An empty slot yields a default ItemId instead of throwing; use IsEquip(ItemType) to
			// tell an empty slot apart.
			get { return _equipment.ContainsKey(i) ? _equipment[i] : new ItemId(); }
		}

		private void OnEquipmentUpdate(EquipmentContainer equipmentContainer)
		{
			//Weapon
			ItemId? newWeapon = equipmentContainer.WeaponId;
			// Per slot: present and null removes it, present with a value replaces it, absent with
			// a value adds it, and absent and null leaves it unchanged.
			if (_equipment.ContainsKey(ItemType.Weapon))
			{
				if (newWeapon == null)
				{
					_equipment.Remove(ItemType.Weapon);
				}
				else
				{
					_equipment[ItemType.Weapon] = newWeapon.Value;
				}
			}
			else if (newWeapon != null)
			{
				_equipment.Add(ItemType.Weapon, newWeapon.Value);
			}
			//Dog
			ItemId? newDog = equipmentContainer.DogId;
			if (_equipment.ContainsKey(ItemType.Dog))
			{
				if (newDog == null)
				{
					_equipment.Remove(ItemType.Dog);
				}
				else
				{
					_equipment[ItemType.Dog] = newDog.Value;
				}
			}
			else if (newDog != null)
			{
				_equipment.Add(ItemType.Dog, newDog.Value);
			}
			// Raised once after both slots are reconciled, even when neither slot changed.
			OnChangedNotify();
		}

		public void Equip(ItemType slot, ItemId item, Action<bool> callback = null)
		{
			// The dictionary keeps the old item until the server update arrives, so OnChanged
			// listeners still see the previous equipment.
			_photonService.SendReliableRequest(new EquipItemRequest(item, callback));
			OnChangedNotify();
		}

		public void TakeOff(ItemType slot, Action<bool> callback = null)
		{
			// On an empty slot this sends the default ItemId.
			ItemId item = this[slot];
			_photonService.SendReliableRequest(new UnEquipItemRequest(item, callback));
			OnChangedNotify();
		}

		public bool IsEquip(ItemType slot)
		{
			return _equipment.ContainsKey(slot);
		}

		public bool IsEquip(ItemId itemId)
		{
			// The slot must be filled and must hold exactly this id.
			return _equipment.ContainsKey(itemId.ItemType) && this[itemId.ItemType] == itemId;
		}

		public IEnumerator<KeyValuePair<ItemType, ItemId>> GetEnumerator()
		{
			return _equipment.GetEnumerator();
		}

		private bool IsValidPosition(ItemType slot, ItemType type)
		{
			// Only the weapon slot accepts an item, and only when that item is a weapon.
			switch (slot)
			{
				case ItemType.Weapon:
					return type == ItemType.Weapon;
			}
			return false;
		}

		private void OnUnEquipCallback(bool isSuccess)
		{
			if (isSuccess)
				return;
			UniLogger.LogError(UniLogCategory.Inventory, "Item UnEquip failed.");
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private void OnChangedNotify()
		{
			// Copied to a local so an unsubscribe between the check and the call cannot cause a
			// null invoke.
			var del = OnChanged;
			if (del != null) del();
		}
	}
}
