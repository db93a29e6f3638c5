/*
 * Shows one store product's name, icon, description and price, and buys one unit through the store
 * data context when Buy is pressed. Init must run before the popup is used, because it supplies
 * the item config and product info that both the UI and the purchase read. A purchase opens a
 * loading popup, then a message popup chosen by the returned state. Only a successful purchase
 * closes this popup, once that message is dismissed.
 */
using System;
using System.Collections.Generic;
using Core.Data;
using Core.Database;
using GameCommonLibrary.MessagePackContent.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
	public sealed class PurchaseProductPopup : UiPopupController
	{
		[SerializeField] private TextMeshProUGUI _nameText;
		[SerializeField] private Image _iconImage;
		[SerializeField] private TextMeshProUGUI _descriptionText;
		[SerializeField] private TextMeshProUGUI _priceText;
		[SerializeField] private Button _buyButton;
		[SerializeField] private Button _closeButton;

		private InventoryItemBase _itemConfig;
		private ProductInfo _productInfo;

		private StoreDataContext _storeContext;

		/// <summary>
		/// Maps each handled purchase result to its message popup text. A state missing from this
		/// table makes the lookup in ProcessPurchase throw KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<PurchaseState, MessagePopupArgs> _onPurchasePopupArgs =
			new Dictionary<PurchaseState, MessagePopupArgs>()
			{
				{
					PurchaseState.Purchased,
					new MessagePopupArgs("Success", "You have successfully made a purchase", "OK")
				},
				{
					PurchaseState.LimitExceeded,
					new MessagePopupArgs("Failure", "You have reached a limit in the number of items of this type",
						"OK")
				},
				{PurchaseState.NotEnoughMoney, new MessagePopupArgs("Failure", "You do not have enough money", "OK")}
			};


		[Inject]
		private void Construct(StoreDataContext storeContext)
		{
			_storeContext = storeContext;
		}

		public void Init(InventoryItemBase productItemConfig, ProductInfo productInfo)
		{
			_itemConfig = productItemConfig;
			_productInfo = productInfo;

			// The price gets a dollar prefix, so a ProductPrice of 5 reads "$5".
			_priceText.text = $"${_productInfo.ProductPrice}";
			UpdateUI();
		}

		protected override void Start()
		{
			_closeButton.onClick.AddListener(ClosePopup);
			_buyButton.onClick.AddListener(ProcessPurchase);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_buyButton.onClick.RemoveListener(ProcessPurchase);
			_closeButton.onClick.RemoveListener(ClosePopup);
		}

		private void UpdateUI()
		{
			_nameText.text = _itemConfig.Name;
			_descriptionText.text = _itemConfig.Description;
			_iconImage.sprite = _itemConfig.InventoryIcon;
		}

		private void ProcessPurchase()
		{
			var loadingPopup = OpenPopup<LoadingDataPopup>();
			Action<PurchaseInfo> onPurchase = purchaseInfo =>
			{
				loadingPopup.ClosePopup();
				var messagePopup = OpenPopup<InfoMessagePopup>();
				messagePopup.Init(_onPurchasePopupArgs[purchaseInfo.PurchaseState]);
				if (purchaseInfo.PurchaseState == PurchaseState.Purchased)
				{
					// A failure leaves this popup open, so the player can try again.
					messagePopup.OnPopupClosedEvent += ClosePopup;
				}
			};
			_storeContext.PurchaseProduct(_itemConfig.ItemID, 1, onPurchase);
		}
	}
}
