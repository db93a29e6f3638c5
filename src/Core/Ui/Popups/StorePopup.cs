/*
 * Fills a store window's category panels with products from the store data context, shows the
 * player's money, and opens a purchase popup when a product slot is clicked. Injection supplies
 * the dependencies before Start. Start wires the buttons, subscribes to cash changes and builds
 * the slots once, and OnDestroy removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Database;
using Core.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Shop;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace Core.Ui.Popups
{
	public sealed class StorePopup : UiPopupController
	{
		[SerializeField]
		private RectTransform _productItemsParent;
		[SerializeField]
		private List<ProductsCategoryPanel> _productCategories;
		[SerializeField]
		private TextMeshProUGUI _currentMoneyText;
		[SerializeField]
		private Button _buyGoldPopup;
		[SerializeField]
		private Button _closeButton;

		private StoreDataContext _storeContext;
		private ItemDatabase _itemDatabase;
		private IInventory _inventory;


		[Inject]
		private void Construct(StoreDataContext storeContext, ItemDatabase database, IInventory inventory)
		{
			_storeContext = storeContext;
			_itemDatabase = database;
			_inventory = inventory;
		}

		protected override void Start()
		{
			_closeButton.onClick.AddListener(ClosePopup);
			_buyGoldPopup.onClick.AddListener(OnBuyGoldClicked);
			_inventory.OnCashChanged += UpdateCashText;
			RebuildItems();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_inventory.OnCashChanged -= UpdateCashText;
			_closeButton.onClick.RemoveListener(ClosePopup);
			_buyGoldPopup.onClick.RemoveListener(OnBuyGoldClicked);
		}

		private void RebuildItems()
		{
			foreach (var categoryPanel in _productCategories)
			{
				// Products go to a panel by item type and keep the context's order.
				var panelProducts = _storeContext.Products.Value
					.Where(c => c.ItemId.ItemType == categoryPanel.ItemType).ToList();

				// A category with no products keeps its slots as they are in the prefab instead of
				// hiding them.
				if (panelProducts.Count == 0) continue;

				for (int i = 0; i < categoryPanel.ProductItems.Count; i++)
				{
					ProductItem item = categoryPanel.ProductItems[i];
					// Slots beyond the product count are hidden, and products beyond the slot
					// count are not shown. For example, 4 slots and 2 products fill slots 0 and 1
					// and hide slots 2 and 3.
					if (i >= panelProducts.Count)
					{
						item.gameObject.SetActive(false);
					}
					else
					{
						ProductInfo productInfo = panelProducts[i];
						var itemConfig = _itemDatabase.GetItem<InventoryItemBase>(productInfo.ItemId);
						item.Init(new ProductItemModel(itemConfig.Name, productInfo.ProductPrice,
							itemConfig.InventoryIcon,productInfo));
						item.OnClicked += OnItemClicked;
					}
				}
			}

			// Sets the starting amount, because otherwise UpdateCashText runs only when
			// OnCashChanged fires.
			UpdateCashText(_inventory.Money);
		}

		private void UpdateCashText(int currentMoney)
		{
			_currentMoneyText.text = currentMoney.ToString();
		}

		private void OnItemClicked(ProductItem productItem)
		{
			
			// Looks the config up again from the product's ItemId, so the purchase popup gets the
			// full item data.
			var itemConfig =_itemDatabase.GetItem<InventoryItemBase>(productItem.Model.ProductInfo.ItemId);
			var popup = OpenPopup<PurchaseProductPopup>();
			popup.Init(itemConfig, productItem.Model.ProductInfo);
		}

		private void OnBuyGoldClicked()
		{
			OpenPopup<InAppStorePopup>();
		}

		[Serializable]
		private class ProductsCategoryPanel
		{
			[SerializeField]
			private ItemType _itemType;
			[SerializeField]
			private List<ProductItem> _productItems;

			public List<ProductItem> ProductItems => _productItems;
			public ItemType ItemType => _itemType;
		}
	}
}
