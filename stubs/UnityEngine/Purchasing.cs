// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initialises with the products it
// is given and answers every purchase unpaid (OnPurchaseFailed). Only a test's own call,
// StandInStore.PayForTest, completes a purchase. Not Unity IAP, and no store is reached.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get { return id; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub, whereas real products depend on what the store reports.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Real Unity IAP initialises asynchronously, after the store answers; this stub calls
        /// OnInitialized before Initialize returns, with every product the builder listed.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener);
            foreach (string id in builder.productIds)
            {
                store.products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            }
            StandInStore.Current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The stand-in store: every purchase comes back unpaid.</summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static StandInStore Current { get; internal set; }

        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>For tests only: the store pays for the product, as a real store would after payment.</summary>
        public PurchaseProcessingResult PayForTest(string productId)
        {
            return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = products.WithID(productId) });
        }

        public T GetExtension<T>() { return this is T extension ? extension : default(T); }

        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}
