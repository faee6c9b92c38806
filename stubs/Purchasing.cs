// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store answers unpaid.
// Initialize reports the builder's products; InitiatePurchase ends in OnPurchaseFailed; Apple
// restore answers false. Only a test may set PaysForTests, and then a purchase reaches
// ProcessPurchase with a Google-Play-shaped receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable
    {
        /// <summary>
        /// Store-specific IDs are dropped and the collection enumerates as empty. Unity IAP keeps
        /// them so that each store is asked for its own product ID.
        /// </summary>
        public void Add(string id, string store) { }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        /// <summary>
        /// Always true here, whereas Unity IAP sets it from what the store reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { ids.Add(id); return this; }
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)new StandInStore();
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore { listener = listener };
            foreach (var id in builder.ids) store.products.all.Add(new Product { definition = { id = id } });
            // OnInitialized runs synchronously inside Initialize. Unity IAP calls it later, once
            // the store has answered.
            listener.OnInitialized(store, store);
        }

        public static void ClearTransactionLog() { }
    }

    /// <summary>The store, its extensions and its configuration in one.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        /// <summary>Set only by a test's own call; the game and Play never pay.</summary>
        public static bool PaysForTests;
        internal IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            if (!PaysForTests)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string Json(params string[] pairs)
            {
                var map = new Dictionary<string, string>();
                for (int i = 0; i < pairs.Length; i += 2) map[pairs[i]] = pairs[i + 1];
                return System.Text.Json.JsonSerializer.Serialize(map, new System.Text.Json.JsonSerializerOptions
                    { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            }
            var json = Json("productId", product.definition.id, "purchaseToken", "token-" + product.definition.id);
            product.receipt = Json("Store", GooglePlay.Name, "TransactionID", "t-" + product.definition.id,
                "Payload", Json("json", json, "signature", "signature-" + product.definition.id));
            // The returned result is ignored. Unity IAP keeps a Pending purchase open until
            // ConfirmPendingPurchase is called.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        public void RestoreTransactions(Action<bool> callback) => callback(false);
        public void SetPublicKey(string key) { }
    }
}
