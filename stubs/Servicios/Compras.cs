// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing). Not Unity's code: written from the
// game's calls. There is no store and no payment: initialisation succeeds with the products the
// game configured (no price is known, so the price text is empty), and every purchase the game
// starts is refused with OnPurchaseFailed(PaymentDeclined). Only a test's own call,
// UnityEngine.Purchasing.Tienda.PagarParaPrueba(productId, transactionId), delivers a paid
// purchase (ProcessPurchase). No start, setting or environment variable enables paying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        void InitiatePurchase(string productId);
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; } = true;
        public string transactionID { get; internal set; }
        internal Product(ProductDefinition d) { definition = d; metadata.localizedTitle = d.id; }
    }

    public class ProductCollection
    {
        readonly List<Product> productos;
        internal ProductCollection(IEnumerable<Product> p) => productos = p.ToList();
        public Product[] all => productos.ToArray();
        public Product WithID(string id) => productos.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) => purchasedProduct = p;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> productos = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productos.RemoveAll(p => p.id == id);
            productos.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Connects to the (absent) store: the listener's OnInitialized comes on the next frame, as an answer from the store would.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var tienda = new Tienda(listener, builder.productos.Select(d => new Product(d)));
            Tienda.Actual = tienda;
            Tienda.Entregar(listener, () => listener.OnInitialized(tienda, tienda));
        }
    }

    /// <summary>
    /// The store behind the controller: it knows the products but takes no payment, so every purchase
    /// the game starts fails. <see cref="PagarParaPrueba"/> is the only way to a paid purchase.
    /// </summary>
    public sealed class Tienda : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static Tienda Actual;
        readonly IStoreListener oyente;
        /// <summary>Every purchase the game started, in order: the product id.</summary>
        public static readonly List<string> Intentos = new List<string>();

        internal Tienda(IStoreListener oyente, IEnumerable<Product> productos)
        {
            this.oyente = oyente;
            products = new ProductCollection(productos);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

        /// <summary>Refused: there is no payment here. OnPurchaseFailed(PaymentDeclined) comes on the next frame.</summary>
        public void InitiatePurchase(Product product)
        {
            if (product == null) return;
            Intentos.Add(product.definition.id);
            Debug.Salida("[compra] " + product.definition.id + ": sin pago, rechazada");
            Entregar(oyente, () => oyente.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

        /// <summary>Nothing was ever bought here, so nothing is restored; the callback is told it finished.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);

        /// <summary>
        /// FOR TESTS ONLY: the store reports the product as paid. The game's listener gets
        /// ProcessPurchase at once with that product carrying <paramref name="transactionId"/>; its
        /// answer is returned. Throws if the store has not been initialised or the id is unknown.
        /// </summary>
        public static PurchaseProcessingResult PagarParaPrueba(string productId, string transactionId)
        {
            var t = Actual ?? throw new InvalidOperationException("The store has not been initialised (UnityPurchasing.Initialize).");
            var p = t.products.WithID(productId) ?? throw new ArgumentException("Unknown product: " + productId);
            p.transactionID = transactionId;
            Debug.Salida("[compra] " + productId + ": pagada (prueba), transacción " + transactionId);
            return t.oyente.ProcessPurchase(new PurchaseEventArgs(p));
        }

        /// <summary>Answers a store call on the next frame when the listener is a live script, else at once.</summary>
        internal static void Entregar(IStoreListener oyente, Action accion)
        {
            if (oyente is MonoBehaviour m && m && m.gameObject.activeInHierarchy) m.StartCoroutine(UnFrameDespues(accion));
            else accion();
        }

        static IEnumerator UnFrameDespues(Action accion)
        {
            yield return null;
            accion();
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
