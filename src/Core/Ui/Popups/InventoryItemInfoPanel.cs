/*
 * Standalone detail panel that shows one item's name, type, id, description, count and picture. It
 * raises OnUseItemClickedEvent or OnRemoveItemClickedEvent with the shown item when its buttons
 * are pressed. ShowItemInfo stores the item and config and redraws, and if either is null the
 * content object is hidden instead. The panel never changes the inventory itself; listeners of the
 * two events act on the item.
 */
using Core.Database;
using Core.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public class InventoryItemInfoPanel : MonoBehaviour
    {
        private const string ItemCountFormat = "x{0}";
        private const string ItemIdFormat = "ID: {0}";
        private const string ItemTypeFormat = "Type: {0}";

        [SerializeField]
        private RectTransform _content;

        [SerializeField]
        private TextMeshProUGUI _nameText;

        [SerializeField]
        private TextMeshProUGUI _itemTypeText;

        [SerializeField]
        private TextMeshProUGUI _itemIdText;

        [SerializeField]
        private TextMeshProUGUI _descriptionText;

        [SerializeField]
        private TextMeshProUGUI _itemsCountText;

        [SerializeField]
        private Image _itemPictureImage;

        [SerializeField]
        private TextMeshProUGUI _useItemButtonText;

        [SerializeField]
        private Button _useItemButton;

        [SerializeField]
        private Button _removeItemButton;

        /// <summary>
        /// Raised with whatever item was last passed in, which is null if nothing has been shown.
        /// </summary>
        public event Action<ClientItem> OnUseItemClickedEvent;
        public event Action<ClientItem> OnRemoveItemClickedEvent;

        [Inject]
        private ItemDatabase Database { get; set; }

        [Inject]
        private IEquipment Equpment { get; set; }

        private ClientItem _clientItem;
        private InventoryItemBase _config;

        private void Start()
        {
            _useItemButton.onClick.AddListener(OnUseItemClicked);
            _removeItemButton.onClick.AddListener(OnRemoveItemClicked);
        }

        private void OnDestroy()
        {
            _useItemButton.onClick.RemoveAllListeners();
            _removeItemButton.onClick.RemoveAllListeners();
        }

        private void OnRemoveItemClicked()
        {
            OnRemoveItemClickedEvent?.Invoke(_clientItem);
        }

        private void OnUseItemClicked()
        {
            OnUseItemClickedEvent?.Invoke(_clientItem);
        }

        /// <summary>
        /// Passing nulls hides the content.
        /// </summary>
        public void ShowItemInfo(ClientItem item, InventoryItemBase config)
        {
            _clientItem = item;
            _config = config;

            UpdateUI();
        }

        private void UpdateUI()
        {
            // The fields read from both values, so if either is missing the whole content is
            // hidden rather than half drawn.
            if (_clientItem == null || _config == null)
            {
                SetActive(false);
                return;
            }

            _nameText.text = _config.Name;
            _itemTypeText.text = string.Format(ItemTypeFormat, _clientItem.ItemType);
            // Shows the item's Id.ConcreteId, so a ConcreteId of 12 gives "ID: 12".
            _itemIdText.text = string.Format(ItemIdFormat, _clientItem.Id.ConcreteId);
            _descriptionText.text = _config.Description;
            _itemsCountText.text = string.Format(ItemCountFormat, _clientItem.Count);
            _itemPictureImage.sprite = _config.InventoryIcon;

            UpdateUseButtonUI();
            // The content is activated only after every field has been filled.
            SetActive(true);
        }

        private void UpdateUseButtonUI()
        {
        }

        /// <summary>
        /// Toggles the inner content object, not this component's own object, which stays active
        /// while the content is hidden.
        /// </summary>
        private void SetActive(bool isActive)
        {
            _content.gameObject.SetActive(isActive);
        }
    }
}
