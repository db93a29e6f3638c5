/*
 * Pooled shop entry that shows a product's icon and price and reports buy clicks to its owner.
 * Init stores the model and draws it once, and nothing here subscribes to OnChangedEvent, so later
 * model edits are not shown. The pool hooks only toggle the GameObject, so a reused item keeps its
 * model and its OnClicked handlers until Init is called again.
 */
using System;
using Core.Ui.Common;
using Core.Pool;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = System.Object;

namespace Core.Ui.Popups
{
    public sealed class ProductItem : UiController, IPoolable
    {
        [SerializeField] private TextMeshProUGUI _priceText;
        [SerializeField] private Image _productImage;
        [SerializeField] private Button _buyButton;

        public ProductItemModel Model { get; private set; }

        public event Action<ProductItem> OnClicked;

        protected override void Start()
        {
            _buyButton.onClick.AddListener(OnBuyClicked);
        }

        protected override void OnDestroy()
        {
            OnClicked = null;
            _buyButton.onClick.RemoveListener(OnBuyClicked);
        }

        public void Init(ProductItemModel model)
        {
            Model = model;
            UpdateUI();
        }

        private void UpdateUI()
        {
            _productImage.sprite = Model.IconSprite;
            _priceText.text = Model.Price.ToString();
        }

        private void OnBuyClicked()
        {
            // Passes the item itself, so one handler can serve every item and read its Model.
            OnClicked?.Invoke(this);
        }

        public void OnPoolPop()
        {
            gameObject.SetActive(true);
        }

        public void OnPoolPush()
        {
            gameObject.SetActive(false);
        }
    }
}
