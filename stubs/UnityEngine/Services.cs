// Stand-ins for Unity Ads (UnityEngine.Advertisements) and Unity IAP (UnityEngine.Purchasing). There is
// no ad network or store here: every call is logged to Player.log. An ad is always ready and always
// watched to the end. A purchase fails as unpaid (PaymentDeclined) unless a test approved purchases
// with UnityPurchasing.ApprovePurchasesForTest(); nothing else sets it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show: " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub, unlike Unity IAP, where it follows what the store reports for
        /// the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool approve;

        /// <summary>For tests only: the store then approves purchases until Host.Reset.</summary>
        public static void ApprovePurchasesForTest() { approve = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize: " + string.Join(", ", builder.products.all.Select(p => p.definition.id)));
            var store = new Store { listener = listener, products = builder.products };
            // OnInitialized runs at once, inside Initialize, with one object serving as both
            // controller and extension provider; Unity IAP reports initialisation later, once the
            // store answers.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store.InitiatePurchase: " + product.definition.id + (approve ? " (approved by a test)" : " (unpaid)"));
                if (approve) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            /// <summary>
            /// Every extension comes back as default(T), which is null for an interface such as
            /// IAppleExtensions, unlike Unity IAP, which returns a working extension.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}
