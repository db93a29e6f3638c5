/*
 * Extends the inventory info panel with equip and remove controls for the selected item, acting
 * through the injected equipment service on the dog item slot. Subscribing to the equipment's
 * change event in Start makes the panel redraw after any equip or take-off, and OnDestroy drops
 * that subscription. Each request opens a loading popup, which its callback closes regardless of
 * the result.
 */
using System;
using Core.Data;
using Core.Inventory;
using Core.Logging;
using Core.Player;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;
using Zenject;

namespace Core.Ui.Popups
{
    public class CompanionInventoryPanelView : InventoryInfoPanelView
    {
        [SerializeField] private TextButton _equipButton;
        [SerializeField] private UnityEngine.UI.Button _removeItemButton;
        private IEquipment _equipment;

        [Inject]
        private void Construct(IEquipment equipment)
        {
            _equipment = equipment;
        }

        protected override void Start()
        {
            base.Start();
            _equipButton.onClick.AddListener(OnEquipClicked);
            _removeItemButton.onClick.AddListener(RemoveItemFromInventory);
            _equipment.OnChanged += UpdateUi;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _equipButton.onClick.RemoveAllListeners();
            _removeItemButton.onClick.RemoveAllListeners();
            _equipment.OnChanged -= UpdateUi;
        }

        protected override void UpdateUi()
        {
            base.UpdateUi();
            // The button is shown only while the item is not equipped, so when visible it reads
            // "Equip".
            _equipButton.Text = _equipment.IsEquip(CurrentItem.Id) ? "Take off" : "Equip";
            _equipButton.gameObject.SetActive(!_equipment.IsEquip(CurrentItem.Id));
        }

        private void OnEquipClicked()
        {
            // The choice is made from the equipment state at click time, not from the label.
            if (_equipment.IsEquip(CurrentItem.Id))
            {
                TakeOff();
            }
            else
            {
                Equip();
            }
        }

        private void TakeOff()
        {
            var loadingPopup = OpenPopup<LoadingDataPopup>();
            System.Action<bool> takeOffCallback = b =>
            {
                loadingPopup.ClosePopup();
            };
            
            // Take-off clears the dog slot without naming an item, while Equip also passes the
            // current item's id.
            _equipment.TakeOff(ItemType.Dog, takeOffCallback);
        }

        private void Equip()
        {
            var loadingPopup = OpenPopup<LoadingDataPopup>();
            System.Action<bool> equipCallback = b =>
            {
                loadingPopup.ClosePopup();
            };
            
            _equipment.Equip(ItemType.Dog, CurrentItem.Id, equipCallback);
        }
    }
}
