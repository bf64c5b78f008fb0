// Stand-in for the device's billing service (the store) that the in-app purchase package
// (UnityEngine.Purchasing) talks to. The host plays the store's console and the player: it publishes
// products, says which ones the player already owns and how the player answers a purchase. Unless the
// host says otherwise nothing is owned and no purchase is paid. The store answers on the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>The game's side of the store: told of each answer.</summary>
    public interface IStoreListener
    {
        void OnInitialized(Product[] products);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseCompleted(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        void OnPurchaseDeferred(Product product);
        void OnTransactionsRestored(bool success);
    }

    /// <summary>How the player answers the store's purchase dialog.</summary>
    public enum PurchaseAnswer { Unpaid, Paid, Deferred }

    public static class BillingService
    {
        static readonly Dictionary<string, ProductMetadata> s_published = new Dictionary<string, ProductMetadata>();
        static readonly HashSet<string> s_owned = new HashSet<string>();
        static IStoreListener s_listener;
        static Product[] s_products;

        /// <summary>Host: the store the device bills through.</summary>
        public static string StoreName = "GooglePlay";
        /// <summary>Host: whether the device can pay at all.</summary>
        public static bool Available = true;
        /// <summary>Host: the player's answers to the next purchase dialogs; when empty the player does not pay.</summary>
        public static readonly Queue<PurchaseAnswer> PlayerAnswers = new Queue<PurchaseAnswer>();

        static BillingService()
        {
            EngineLoop.PackageReset += () =>
            {
                s_published.Clear(); s_owned.Clear(); PlayerAnswers.Clear();
                s_listener = null; s_products = null; StoreName = "GooglePlay"; Available = true;
            };
        }

        /// <summary>Host: a product published on the store, by its store id, with the store's texts.</summary>
        public static void Publish(string storeId, string title, string price)
        {
            s_published[storeId] = new ProductMetadata(title, price);
        }

        /// <summary>Host: the player bought this product before, so it comes with a receipt.</summary>
        public static void Own(string storeId) { s_owned.Add(storeId); }

        /// <summary>Asks the store for the products; those it does not publish are left out.</summary>
        public static void Initialize(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            s_listener = listener;
            List<ProductDefinition> asked = definitions.ToList();
            EngineLoop.After(0f, () =>
            {
                if (!Available)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                }
                Product[] products = asked.Where(d => s_published.ContainsKey(d.storeSpecificId))
                    .Select(d => new Product(d, s_published[d.storeSpecificId]) { hasReceipt = IsOwned(d) }).ToArray();
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                s_products = products;
                listener.OnInitialized(products);
            });
        }

        /// <summary>Opens the store's purchase dialog for a product, by the game's id.</summary>
        public static void Purchase(string productId)
        {
            Product product = s_products == null ? null : s_products.FirstOrDefault(p => p.definition.id == productId);
            PurchaseAnswer answer = PlayerAnswers.Count > 0 ? PlayerAnswers.Dequeue() : PurchaseAnswer.Unpaid;
            EngineLoop.After(0f, () =>
            {
                if (product == null)
                {
                    var unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), new ProductMetadata("", ""));
                    s_listener.OnPurchaseFailed(unknown, s_products == null ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.ProductUnavailable);
                }
                else if (answer == PurchaseAnswer.Deferred)
                {
                    s_listener.OnPurchaseDeferred(product);
                }
                else if (answer == PurchaseAnswer.Unpaid)
                {
                    s_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    if (product.definition.type != ProductType.Consumable) s_owned.Add(product.definition.storeSpecificId);
                    product.hasReceipt = true;
                    s_listener.OnPurchaseCompleted(product);
                }
            });
        }

        /// <summary>Delivers again every product the player owns, then reports the restore.</summary>
        public static void RestoreTransactions()
        {
            EngineLoop.After(0f, () =>
            {
                if (s_products == null)
                {
                    s_listener.OnTransactionsRestored(false);
                    return;
                }
                foreach (Product product in s_products.Where(p => p.hasReceipt)) s_listener.OnPurchaseCompleted(product);
                s_listener.OnTransactionsRestored(true);
            });
        }

        static bool IsOwned(ProductDefinition d)
        {
            return d.type != ProductType.Consumable && s_owned.Contains(d.storeSpecificId);
        }
    }
}
