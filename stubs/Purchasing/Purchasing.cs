// Stand-in for Unity IAP (UnityEngine.Purchasing): a store on this machine that lists the products it is started with and answers every purchase unpaid unless a test sets StandInStore.TestPurchasesPaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { UserCancelled, ProductUnavailable }

    // The stand-in store always starts, so no reason is ever given.
    public enum InitializationFailureReason { }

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

    public interface IExtensionProvider { }

    // Per-store product ids; the stand-in is the only store, so each product keeps its own id.
    public class IDs
    {
        public void Add(string id, params string[] stores) { }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
        public string storeSpecificId => id;
    }

    // The stand-in store knows no prices or titles: they stay empty.
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public string localizedTitle { get; } = "";
        public string localizedDescription { get; } = "";
        public string isoCurrencyCode { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        readonly List<Product> list = new List<Product>();
        public ProductCollection(IEnumerable<string> ids) { foreach (var id in ids) list.Add(new Product(id)); }
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { productIds.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        // The store starts at once with the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.productIds);
            listener.OnInitialized(store, store);
        }
    }

    public class StandInStore : IStoreController, IExtensionProvider
    {
        // Test control: while true every purchase is paid (ProcessPurchase); false, as at start, answers every purchase unpaid.
        public static bool TestPurchasesPaid;

        readonly IStoreListener listener;
        public StandInStore(IStoreListener listener, IEnumerable<string> productIds)
        {
            this.listener = listener;
            products = new ProductCollection(productIds);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (products.WithID(product.definition.id) == null)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (!TestPurchasesPaid)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            else
                listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
