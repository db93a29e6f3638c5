/*
 * Inventory screen that ties together the item grid, the equipment strip and the info panel. Start
 * subscribes to inventory item and cash changes and to slot clicks, then draws everything. Each
 * item change redraws the 36-cell grid, the "count/36" label, the info panel and the cash text.
 * Cells are created on first need and then reused, each sharing the click handler with the
 * equipment slots. Clicking a non-empty cell moves the highlight to it and sends its model to the
 * info panel controller.
 */
using Core.Database;
using Core.Inventory;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.Item;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public class InventoryPopup : UiPopupController
    {
        [SerializeField]
        private InventoryEquipmentPanel _equipmentPanel;

        [SerializeField]
        private InventoryInfoPanelController _infoPanelController;

        [SerializeField]
        private RectTransform _itemsContainer;

        [SerializeField]
        private InventoryCellItem _cellItemPrefab;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private TextMeshProUGUI _inventoryCapacityText;

        [SerializeField]
        private TextMeshProUGUI _currentMoneyText;

        /// <summary>
        /// Created in Start. It grows to CAPACITY cells and is never shrunk.
        /// </summary>
        private List<InventoryCellItem> _cellItems;
        /// <summary>
        /// Refers to a cell, not an item, so after a redraw it points at whatever model that cell
        /// now holds.
        /// </summary>
        private InventoryCellItem _selectedItem;

        private IInventory _inventory;

        private ItemDatabase _database;
        private DiContainer _diContainer;

        /// <summary>
        /// Number of grid cells drawn. Items past this index get no cell.
        /// </summary>
        private const int CAPACITY = 36;

        [Inject]
        public void Construct(IInventory inventory, ItemDatabase itemDatabase, DiContainer diContainer)
        {
            _inventory = inventory;
            _database = itemDatabase;
            _diContainer = diContainer;
        }

        protected override void Start()
        {
            _cellItems = new List<InventoryCellItem>();

            _equipmentPanel.OnSlotCellClickedEvent += OnCellItemClicked;
            _closeButton.onClick.AddListener(OnCloseButtonClicked);

            _inventory.OnItemsChanged += OnInventoryChanged;
            _inventory.OnCashChanged += UpdateCashText;
            // Needs _cellItems, so the list is created first in Start.
            UpdateUI();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes every cell that InstantiateCellItem created.
            foreach (var cell in _cellItems)
            {
                cell.OnCellItemClicked -= OnCellItemClicked;
            }

            _equipmentPanel.OnSlotCellClickedEvent -= OnCellItemClicked;
            _closeButton.onClick.RemoveAllListeners();

            _inventory.OnItemsChanged -= OnInventoryChanged;
            _inventory.OnCashChanged -= UpdateCashText;
        }

        #region UI

        /// <summary>
        /// The grid is rebuilt before the info panel, so UpdateItemInfoPanel reads the selected
        /// cell's new model.
        /// </summary>
        private void UpdateUI()
        {
            UpdateItemsList();
            UpdateInventoryCapacity();
            UpdateItemInfoPanel();
            UpdateCashText(_inventory.Money);
        }

        private void UpdateCashText(int currentMoney)
        {
            _currentMoneyText.text = System.Convert.ToString(currentMoney);
        }

        private void OnInventoryChanged()
        {
            UpdateUI();
        }

        /// <summary>
        /// Handles both grid cells and equipment slots. Empty ones are ignored, so the selection
        /// and info panel stay as they were.
        /// </summary>
        private void OnCellItemClicked(InventoryCellItem cellItem)
        {
            if (cellItem.IsEmpty)
            {
                return;
            }

            if (_selectedItem != null)
            {
                _selectedItem.SetSelected(false);
            }

            _selectedItem = cellItem;
            cellItem.SetSelected(true);

            _infoPanelController.ShowItemInfo(cellItem.Model.ClientItem,
                                                cellItem.Model.ItemConfig,
                                                cellItem.Model.IsEquipped);
        }

        private void UpdateItemsList()
        {
            // Entries are read in the order the collection yields them, with the ClientItem in
            // each entry's Value. Cell i shows entry i.
            var items = _inventory.Items.ToList();

            for (var i = 0; i < CAPACITY; i++)
            {
                InventoryCellModel model = null;

                if (i < items.Count)
                {
                    var clientItem = items[i].Value;
                    var inventoryConfig = _database.GetItem<InventoryItemBase>(clientItem.Id);
                    model = new InventoryCellModel(clientItem, inventoryConfig);
                }

                // On the first call with 5 items, all 36 cells are instantiated. Cells 0 to 4 get
                // models and cells 5 to 35 get null and show as empty.
                var cellItem = i >= _cellItems.Count ? InstantiateCellItem() : _cellItems[i];

                cellItem.SetModelAndUpdate(model);
            }

            // Only the highlight is cleared. _selectedItem stays set, and the info panel still
            // follows that cell.
            if (_selectedItem != null)
            {
                _selectedItem.SetSelected(false);
            }
        }

        private void UpdateInventoryCapacity()
        {
            // For example, 12 items give "12/36".
            _inventoryCapacityText.text = $"{_inventory.Items.Count}/{CAPACITY}";
        }

        /// <summary>
        /// With no selection, or with a selected cell that is now empty, nulls are sent and the
        /// info panel hides its view.
        /// </summary>
        private void UpdateItemInfoPanel()
        {
            InventoryItemBase config = null;
            ClientItem item = null;
            bool isEquipped = false;

            if (_selectedItem != null && !_selectedItem.IsEmpty)
            {
                item = _selectedItem.Model.ClientItem;
                // The config is looked up again in the database rather than taken from the model.
                config = _database.GetItem<InventoryItemBase>(_selectedItem.Model.ClientItem.Id);
                isEquipped = _selectedItem.Model.IsEquipped;
            }

            _infoPanelController.ShowItemInfo(item, config, isEquipped);
        }

        private InventoryCellItem InstantiateCellItem()
        {
            // Object.Instantiate bypasses Zenject, so the new cell's object is injected explicitly
            // before use.
            var cell = Instantiate(_cellItemPrefab, _itemsContainer);
            _diContainer.InjectGameObject(cell.gameObject);
            cell.OnCellItemClicked += OnCellItemClicked;
            _cellItems.Add(cell);
            return cell;
        }
        #endregion

        #region Actions

        private void OnCloseButtonClicked()
        {
            ClosePopup();
        }
        #endregion
    }
}
