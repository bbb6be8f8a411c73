// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): no store can be reached here.
// It answers unpaid: a purchase fails a second after it starts, and a restore reports that nothing was restored,
// unless a test's own call has set UnityPurchasing.approve; then the purchase reaches ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { AppNotKnown, PurchasingUnavailable, NoProductsAvailable }

    public enum AppStore { NotSpecified, GooglePlay }

    public enum RestoreTransactionIDState { NotKnown, RestoreFailed, Restored }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public string transactionID, receipt;
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string[]> ids = new Dictionary<string, string[]>();

        public void Add(string id, params string[] stores) => ids[id] = stores;

        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public interface ISamsungAppsExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IMoolahExtension : IStoreExtension
    {
        void RestoreTransactionID(Action<RestoreTransactionIDState> result);
    }

    public interface IMicrosoftExtensions : IStoreExtension
    {
        void RestoreTransactions();
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

        public AppStore appStore => Application.platform == RuntimePlatform.Android ? AppStore.GooglePlay : AppStore.NotSpecified;
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() => (T)(object)this;

        public void SetPublicKey(string key) { }

        /// <summary>
        /// The store-specific ids are ignored here; Unity IAP uses them to give a product a
        /// different id on each listed store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own call.
        public static bool approve;

        /// <summary>
        /// OnInitialized is called at once, inside Initialize, while Unity IAP answers later, after
        /// the store replies.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.ToArray());
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMoolahExtension, IMicrosoftExtensions
    {
        readonly IStoreListener listener;

        public Store(IStoreListener listener, Product[] all)
        {
            this.listener = listener;
            products = new ProductCollection { all = all };
        }

        public ProductCollection products { get; }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        // The player's answer at the store's sheet comes a second later.
        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("store: buying " + product.definition.id);
            Engine.After(1, () =>
            {
                if (!UnityPurchasing.approve)
                {
                    Console.WriteLine("store: not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Console.WriteLine("store: paid");
                product.transactionID = Guid.NewGuid().ToString();
                // The receipt holds only TransactionID; a Unity IAP receipt also carries the store
                // name and a store payload.
                product.receipt = "{\"TransactionID\":\"" + product.transactionID + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            });
        }

        /// <summary>
        /// The callback is dropped, so no purchase is ever reported as deferred, unlike Unity IAP
        /// on Apple stores, which calls it for purchases that are waiting for approval.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

        public void RestoreTransactions(Action<bool> callback)
        {
            RestoreTransactions();
            callback(UnityPurchasing.approve);
        }

        public void RestoreTransactions() => Console.WriteLine(UnityPurchasing.approve ? "store: restored" : "store: nothing to restore");

        public void RestoreTransactionID(Action<RestoreTransactionIDState> result)
        {
            RestoreTransactions();
            result(UnityPurchasing.approve ? RestoreTransactionIDState.Restored : RestoreTransactionIDState.RestoreFailed);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
