// Stand-in for Unity IAP (UnityEngine.Purchasing and its receipt validation): a store that declines every
// payment, unless a test sets UnityPurchasing.payment; only receipts it issued for paid purchases validate.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAppleConfiguration
    {
        string appReceipt { get; }
        bool canMakePayments { get; }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here, whereas Unity IAP sets it from the store's product metadata.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        // Public so that a test can build a product as a store delivery would carry it.
        public Product(string id, ProductType type, string receipt = null, string transactionID = null)
        {
            definition = new ProductDefinition(id, type);
            this.receipt = receipt;
            this.transactionID = transactionID;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        // Public so that a test can deliver a purchase itself.
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idByStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly IAppleConfiguration appleConfiguration = new AppleConfiguration();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            return appleConfiguration is T configuration ? configuration : default(T);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Exists(p => p.id == id))
            {
                products.Add(new ProductDefinition(id, type));
            }
            return this;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store-specific IDs are ignored here, whereas Unity IAP maps the product to each
            // listed store's own identifier.
            return AddProduct(id, type);
        }

        class AppleConfiguration : IAppleConfiguration
        {
            public string appReceipt => string.Empty;
            public bool canMakePayments => true;
        }
    }

    public static class UnityPurchasing
    {
        // Set by tests alone, to let a purchase be paid; null (every payment declined) everywhere else.
        public static Func<Product, bool> payment;

        // Receipts this store issued for paid purchases.
        static readonly Dictionary<string, IssuedReceipt> issued = new Dictionary<string, IssuedReceipt>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.ConvertAll(d => new Product(d.id, d.type)));
            // OnInitialized is called before Initialize returns, and OnInitializeFailed never is.
            // Unity IAP reports one of them later, after reaching the store.
            listener.OnInitialized(store, store);
        }

        internal static IPurchaseReceipt FindReceipt(string receipt, string appId)
        {
            return receipt != null && issued.TryGetValue(receipt, out IssuedReceipt r) && r.appId == appId ? r : null;
        }

        static void Issue(Product product)
        {
            var r = new IssuedReceipt(product.definition.id, "T" + Guid.NewGuid().ToString("N"), Application.identifier);
            product.transactionID = r.transactionID;
            product.receipt = "receipt-" + Guid.NewGuid().ToString("N");
            issued[product.receipt] = r;
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase of " + product.definition.id);
                EngineHost.Later(() =>
                {
                    if (payment == null || !payment(product))
                    {
                        Debug.Log("Store: payment declined for " + product.definition.id);
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    Issue(product);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public T GetExtension<T>()
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Reports success at once without restoring anything, whereas on Apple stores
                // Unity IAP first replays past purchases through ProcessPurchase.
                callback(true);
            }
        }

        class IssuedReceipt : IPurchaseReceipt
        {
            public IssuedReceipt(string productID, string transactionID, string appId)
            {
                this.productID = productID;
                this.transactionID = transactionID;
                this.appId = appId;
            }

            public string productID { get; }
            public DateTime purchaseDate { get; } = DateTime.UtcNow;
            public string transactionID { get; }
            public string appId { get; }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
    }

    public class CrossPlatformValidator
    {
        readonly string appId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appId)
        {
            // Both key arguments are ignored, whereas Unity's validator uses them to check the
            // receipt's signature.
            this.appId = appId;
        }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            // A receipt passes only if this stub issued it for the same app identifier, whereas
            // Unity's validator parses and verifies the store's receipt data.
            IPurchaseReceipt info = UnityPurchasing.FindReceipt(receipt, appId);
            if (info == null)
            {
                throw new IAPSecurityException();
            }
            return new[] { info };
        }
    }
}

// The validator's keys: none is made for this store.
public static class GooglePlayTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}

public static class AppleTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}
