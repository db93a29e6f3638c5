/*
 * Equipment strip of the inventory popup, with a weapon slot and a companion slot. At Start and on
 * every Equipment.OnChanged it rebuilds both slot models from the equipped inventory ids, looking
 * up each config in the item database. An unequipped slot gets a null model, so its cell shows as
 * empty. Clicks on either slot are forwarded unchanged through OnSlotCellClickedEvent.
 */
using Core.Database;
using Core.Inventory;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.Item;
using System;
using UnityEngine;
using Zenject;

namespace Core.Ui.Popups
{
    public class InventoryEquipmentPanel : UiController
    {
        [SerializeField]
        private InventoryCellItem _weaponSlotCell;

        [SerializeField]
        private InventoryCellItem _companionSlotCell;

        [Inject]
        private IEquipment Equipment { get; set; }

        [Inject]
        private ItemDatabase ItemConfigsStorage { get; set; }

        public event Action<InventoryCellItem> OnSlotCellClickedEvent;

        protected override void Start()
        {
            _weaponSlotCell.OnCellItemClicked += OnSlotItemClicked;
            _companionSlotCell.OnCellItemClicked += OnSlotItemClicked;

            Equipment.OnChanged += UpdateUI;
            UpdateUI();
        }

        protected override void OnDestroy()
        {
            _weaponSlotCell.OnCellItemClicked -= OnSlotItemClicked;
            _companionSlotCell.OnCellItemClicked -= OnSlotItemClicked;
            Equipment.OnChanged -= UpdateUI;
        }

        /// <summary>
        /// Each call builds new ClientItem and model objects rather than reusing earlier ones.
        /// </summary>
        private void UpdateUI()
        {
            InventoryCellModel weaponModel = null;
            InventoryCellModel companionModel = null;

            if (Equipment.IsEquip(ItemType.Weapon))
            {
                var inventoryId = Equipment[ItemType.Weapon];
                var clientItem = new ClientItem(inventoryId);

                // isEquipped is true here so the info views know the item sits in a slot.
                weaponModel = new InventoryCellModel(clientItem,
                                                    ItemConfigsStorage.GetItem<InventoryItemBase>(inventoryId),
                                                    isEquipped: true);
            }

            // The companion slot reads the ItemType.Dog entry.
            if (Equipment.IsEquip(ItemType.Dog))
            {
                var inventoryId = Equipment[ItemType.Dog];
                var clientItem = new ClientItem(inventoryId);

                companionModel = new InventoryCellModel(clientItem,
                                                    ItemConfigsStorage.GetItem<InventoryItemBase>(inventoryId),
                                                    isEquipped: true);
            }

            _weaponSlotCell.SetModelAndUpdate(weaponModel);
            _companionSlotCell.SetModelAndUpdate(companionModel);
        }

        /// <summary>
        /// Empty slots are forwarded too, and the listener decides what to do with them.
        /// </summary>
        private void OnSlotItemClicked(InventoryCellItem cellItem)
        {
            OnSlotCellClickedEvent?.Invoke(cellItem);
        }

    }
}
