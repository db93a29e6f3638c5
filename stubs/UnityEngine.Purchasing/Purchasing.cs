// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products it is configured with
// and answers every purchase as not paid (OnPurchaseFailed, PaymentDeclined). Only a test's own call to the
// stand-in-only StandardPurchasingModule.MarkNextPurchasePaid(productId) lets the next purchase of that
// product succeed through ProcessPurchase. Initialization and purchases answer at once, synchronously.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    // Same member names as the project's IAPProductType, which the code casts to this enum.
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>The store this stand-in plays: picks the store-specific id from IDs.</summary>
        internal const string StoreName = "GooglePlay";

        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        private static readonly HashSet<string> _paidNext = new HashSet<string>();

        public static StandardPurchasingModule Instance() => _instance;

        /// <summary>Stand-in only, for tests: the next purchase of productId is paid (ProcessPurchase).</summary>
        public static void MarkNextPurchasePaid(string productId) => _paidNext.Add(productId);

        internal static bool TakePaidMark(string productId) => _paidNext.Remove(productId);
    }

    /// <summary>Store-specific ids of one product: id per store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _ids[store] = id;
            }
        }

        internal string IdFor(string store) => _ids.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _ids.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        private ConfigurationBuilder() { }

        internal List<ProductDefinition> products { get; } = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored, and every product takes its store-specific id from the fixed
        /// StoreName entry. Unity IAP picks the store from the configured module and platform.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) =>
            new ConfigurationBuilder();

        /// <summary>
        /// The type argument is ignored and the definition keeps no type, unlike Unity IAP's
        /// ProductDefinition, which records it.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var storeId = storeIDs?.IdFor(StandardPurchasingModule.StoreName);
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; }

        public string storeSpecificId { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        /// <summary>
        /// Fixed true here; Unity IAP sets it from the store's answer, so an unavailable product
        /// reads false.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        private readonly Product[] _all;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _all = products.ToArray();
        }

        public Product[] all => _all;

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id) => _all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Calls OnInitialized with the builder's products, or OnInitializeFailed(NoProductsAvailable) when none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var controller = new StoreController(listener, builder.products.Select(d => new Product(d)));
            listener.OnInitialized(controller, controller);
        }

        private sealed class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, IEnumerable<Product> products)
            {
                _listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (product == null || !products.all.Contains(product))
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }

                if (StandardPurchasingModule.TakePaidMark(product.definition.id))
                {
                    // The listener's result is ignored, so Pending changes nothing here; in Unity
                    // IAP a Pending transaction stays open until it is confirmed.
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }

                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
