/*
 * Observable product record for the shop. Each property setter stores the value and raises
 * OnChangedEvent, so listeners hear about every single change.
 */
using System;
using GameCommonLibrary.MessagePackContent.Shop;
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class ProductItemModel
    {
        private string _name;
        private double _price;
        private Sprite _iconSprite;
        private ProductInfo _productInfo;

        /// <summary>
        /// The constructor goes through the setters and so raises OnChangedEvent four times. No
        /// listener can be attached yet at that point, so nobody is notified.
        /// </summary>
        public ProductItemModel(
            string productName, double price,
            Sprite iconSprite, ProductInfo info)
        {
            Name = productName;
            Price = price;
            IconSprite = iconSprite;
            ProductInfo = info;
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                NotifyListeners();
            }
        }

        public Sprite IconSprite
        {
            get => _iconSprite;
            set
            {
                _iconSprite = value;
                NotifyListeners();
            }
        }

        public double Price
        {
            get => _price;
            set
            {
                _price = value;
                NotifyListeners();
            }
        }

        public ProductInfo ProductInfo
        {
            get => _productInfo;
            set
            {

                _productInfo = value;
                NotifyListeners();
            }
        }

        /// <summary>
        /// The event does not say which property changed, so a listener has to read the model
        /// again.
        /// </summary>
        public event Action OnChangedEvent;

        private void NotifyListeners()
        {
            OnChangedEvent?.Invoke();
        }
    }
}
