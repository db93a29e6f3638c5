/*
 * A store tile that shows a product's price and item count and reports clicks to its owner through
 * OnClickedEvent.
 */
using System;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.Shop;
using GameCommonLibrary.MessagePackContent.User.Character;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
	/// <summary>
	/// One store tile. Init shows the product data whether it runs before or after Start.
	/// </summary>
	public class InAppProductItem : UiController
	{
		#region  Fields
		
		[SerializeField] private TextMeshProUGUI _itemPriceText = default;
		[SerializeField] private TextMeshProUGUI _itemsCountText = default;
		[SerializeField] private Image _iconImage = default;
		[SerializeField] private Button _itemButton = default;
		#endregion
		
		#region Events
		/// <summary>
		/// A public delegate field. It is cleared on destroy, so the owner's handler is dropped
		/// along with the tile.
		/// </summary>
		public Action<InAppProductItem> OnClickedEvent;
		#endregion
		
		#region Properties
		public IAPProductInfo ProductData => _productData;
		#endregion
		
		private IAPProductInfo _productData;
		
		public void Init(IAPProductInfo productData)
		{
			_productData = productData;
			UpdateUi();
		}

		#region UnityMethods
		
		protected override void Start()
		{
			_itemButton.onClick.AddListener(OnItemClicked);
			UpdateUi();
		}

		protected override void OnDestroy()
		{
			_itemButton.onClick.RemoveAllListeners();
			OnClickedEvent = null;
		}
		#endregion
		
		private void UpdateUi()
		{
			// The F format uses the current culture's default number of decimals, so a price of
			// 4.5 usually shows as $4.50.
			_itemPriceText.text = $"${_productData.Price:F}";
			_itemsCountText.text = _productData.ItemsCount.ToString();
		}
		
		#region UiCommands

		private void OnItemClicked()
		{
			OnClickedEvent?.Invoke(this);
		}
		#endregion
	}
}
