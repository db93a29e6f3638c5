/*
 * Detail view for weapons, with an equip/take-off toggle and a remove button. UpdateUi adds the
 * button label: "Take off" when the current item is equipped and "Equip" otherwise. It also runs
 * on every IEquipment.OnChanged, so the label follows equipment changes. Each toggle opens a
 * LoadingDataPopup and closes it when the request calls back, whatever the result.
 */
using Core.Inventory;
using Core.Ui;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class WeaponInventoryPanelView : InventoryInfoPanelView
    {
        [SerializeField]
        private TextButton _equipButton;

        [SerializeField]
        private Button _removeItemButton;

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
            // The view reacts to equipment changes even while hidden, until OnDestroy unsubscribes
            // it.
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
            _equipButton.Text = _equipment.IsEquip(CurrentItem.Id) ? "Take off" : "Equip";
        }

        private void OnEquipClicked()
        {
            if (_equipment.IsEquip(CurrentItem.Id))
            {
                TakeOff();
            }
            else
            {
                Equip();
            }
        }

        /// <summary>
        /// Takes off whatever fills the weapon slot, chosen by ItemType.Weapon rather than by the
        /// current item's id.
        /// </summary>
        private void TakeOff()
        {
            var popup = OpenPopup<LoadingDataPopup>();

            System.Action<bool> onRequestCompleted = b =>
            {
                popup.ClosePopup();
            };

            _equipment.TakeOff(ItemType.Weapon, onRequestCompleted);
        }

        private void Equip()
        {
            var popup = OpenPopup<LoadingDataPopup>();

            System.Action<bool> onRequestCompleted = b =>
            {
                popup.ClosePopup();
            };

            _equipment.Equip(ItemType.Weapon, CurrentItem.Id, onRequestCompleted);
        }
    }
}
