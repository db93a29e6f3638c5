/*
 * Base detail view for one inventory item. Show stores the item, its config and the equipped flag,
 * activates the object, and fills the name, type, description, count and icon. Subclasses extend
 * UpdateUi and add buttons. RemoveItemFromInventory is the shared remove flow: it asks for
 * confirmation in an AcceptMessagePopup and removes through PlayerDataContext only when the user
 * accepts.
 */
using Core.Database;
using Core.Inventory;
using Core.Player;
using Core.Ui.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public class InventoryInfoPanelView : UiController
    {
        [SerializeField]
        private Image _itemIconImage;

        [SerializeField]
        private TextMeshProUGUI _itemNameText;

        [SerializeField]
        private TextMeshProUGUI _itemTypeText;

        [SerializeField]
        private TextMeshProUGUI _itemsCountText;

        [SerializeField]
        private TextMeshProUGUI _itemDescriptionText;

        private const string ITEM_COUNT_FORMAT = "x{0}";
        private const string ITEM_TYPE_FORMAT = "Type: {0}";

        /// <summary>
        /// Filled by Construct. Subclasses reach them through these protected fields.
        /// </summary>
        protected IInventory Inventory;
        protected PlayerDataContext PlayerContext;

        /// <summary>
        /// Set only by Show. UpdateUi and the remove flow read them, so both need Show to have run
        /// first.
        /// </summary>
        protected ClientItem CurrentItem;
        protected InventoryItemBase ItemConfig;

        private bool _isEquipped;

        [Inject]
        private void Construct(IInventory inventory, PlayerDataContext playerDataContext)
        {
            Inventory = inventory;
            PlayerContext = playerDataContext;
        }

        protected void RemoveItemFromInventory()
        {
            // The callback reads CurrentItem and _isEquipped when the answer arrives, not when the
            // popup opens, so a Show in between would change which item is removed.
            System.Action<bool> onRemoveResultAction = result =>
            {
                if (result)
                {
                    PlayerContext.RemoveInventoryItem(CurrentItem.Id, _isEquipped);
                }
            };

            var popup = OpenPopup<AcceptMessagePopup>();
            popup.Init("Item removing",
                "Do you really want to remove this item?",
                "Yes", "No",
                onRemoveResultAction);
        }


        public virtual void Show(ClientItem item, InventoryItemBase itemConfig, bool isEquipped)
        {
            CurrentItem = item;
            ItemConfig = itemConfig;
            _isEquipped = isEquipped;
            // Activation comes first so the panel becomes visible even if a later field assignment
            // throws. Only Show activates: an equipment change refreshes a hidden view in place.
            gameObject.SetActive(true);
            UpdateUi();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected virtual void UpdateUi()
        {
            // A Count of 4 gives "x4", and the type line reads "Type: " followed by the item's
            // ItemType.
            _itemNameText.text = ItemConfig.Name;
            _itemTypeText.text = string.Format(ITEM_TYPE_FORMAT, CurrentItem.ItemType);
            _itemDescriptionText.text = ItemConfig.Description;
            _itemsCountText.text = string.Format(ITEM_COUNT_FORMAT, CurrentItem.Count);
            _itemIconImage.sprite = ItemConfig.InventoryIcon;
        }
    }
}
