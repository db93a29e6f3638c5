/*
 * Fills the store tiles from the store context's product list and starts a purchase when a tile is
 * clicked. When the store reports a purchased product, the popup shows a loading popup and sends a
 * purchase request with the product id over Photon. The response callback then swaps the loading
 * popup for a success or failure message.
 */
using System;
using System.Collections.Generic;
using Core.Data;
using Core.Logging;
using Core.Network;
using Core.Network.Messages;
using Core.Player;
using GameCommonLibrary.MessagePackContent.Shop;
using GameCommonLibrary.MessagePackContent.User.Character;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
	/// <summary>
	/// Tiles are set in the Inspector and matched to products by position in the list.
	/// </summary>
	public class InAppStorePopup : UiPopupController
	{
		[SerializeField]
		private List<InAppProductItem> _productItems = default;

		[SerializeField] private Button _backButton = default;

		private StoreDataContext _storeContext;
		private PhotonService _photonService;
		
		[Inject]
		public void Construct(StoreDataContext storeContext, PhotonService photonService)
		{
			_storeContext = storeContext;
			_photonService = photonService;
		}
		
		#region UnityMethods

		protected override void Start()
		{
			_backButton.onClick.AddListener(OnBackClicked);
			_storeContext.OnProductPurchasedEvent += OnProductPurchased;
			
			try
			{
				var products = _storeContext.InAppProducts.Value;

				// Products and tiles are paired by index. If there are more products than tiles,
				// the list indexer throws, the loop stops and the error is logged.
				for (int i = 0; i < products.Length; i++)
				{
					InAppProductItem item = _productItems[i];
					IAPProductInfo productData = products[i];
					item.Init(productData);
					item.OnClickedEvent += OnPurchaseItem;	
				}
			}
			catch (Exception e)
			{
				UniLogger.LogException(e);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_backButton.onClick.RemoveAllListeners();

			// Guards the unhooking in case injection never ran.
			if (_storeContext != null)
			{
				_storeContext.OnProductPurchasedEvent -= OnProductPurchased;
			}
		}
		#endregion
		
		#region UiCommands

		private void OnBackClicked()
		{
			ClosePopup();
		}
		
		private void OnPurchaseItem(InAppProductItem productItem)
		{
			// Only starts the store purchase. The server request is sent later, from
			// OnProductPurchased.
			_storeContext.PurchaseIAPProduct(productItem.ProductData.ProductId);
		}
		#endregion
		
		private void OnProductPurchased(Product product)
		{
			var loadingDataPopup = OpenPopup<LoadingDataPopup>();
			
			// The callback captures loadingDataPopup, so it closes the same popup this call
			// opened.
			var callBack = new Action<bool>((isSuccess) =>
			{
				loadingDataPopup.ClosePopup();
				string title = "Purchase";
				string description = isSuccess ? "You have successfully made a purchase" : "The purchase was not successful. Is there something wrong.";
				var infoMessagePopup = OpenPopup<InfoMessagePopup>();
				infoMessagePopup.Init(title, description, "OK");
			});
			
			_photonService.SendReliableRequest<PurchaseIapProductRequest>(new PurchaseIapProductRequest(product.definition.id, callBack));
		}
	}
}
