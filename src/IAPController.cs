/*
 * Registers itself as Instance in Awake, and in Start passes BillingService the product
 * definitions built for the current store. The store answers through the IStoreListener methods,
 * and each answer is forwarded unchanged to the serialized IAPCallbacks. OnInitialized also keeps
 * the store's product array, which the query methods read and which stays null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Connects to the store with the game's products and hands each of the store's answers to the
/// callbacks it is given.
/// </summary>
public class IAPController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// One product as set in the inspector: a generic id, its product type and optional ids for
    /// particular stores.
    /// </summary>
    [Serializable]
    public class IAPProduct
    {
        [SerializeField]
        private string m_productId = string.Empty;

        [SerializeField]
        private ProductType m_type;

        [SerializeField]
        private List<IAPAdditionalStoreId> m_additionalStoreIds = new List<IAPAdditionalStoreId>();

        public ProductDefinition Definition( string storeName )
        {
            // Matches the entry whose Store enum name equals storeName, and otherwise uses the
            // generic id for the store too. For example, with generic id "gems" and an entry for
            // store "A" with id "gems_a", Definition("A") gives id "gems" and store id "gems_a",
            // while any other store gets "gems" for both.
            IAPAdditionalStoreId storeId = m_additionalStoreIds.Find( id => id.Store.ToString() == storeName );
            return new ProductDefinition( m_productId, storeId != null ? storeId.ProductId : m_productId, m_type );
        }
    }

    [SerializeField]
    private IAPCallbacks m_callbacks;

    [SerializeField]
    private List<IAPProduct> m_products = new List<IAPProduct>();

    /// <summary>
    /// Null until OnInitialized runs; IsInitialised tests this.
    /// </summary>
    private Product[] m_storeProducts;

    public static IAPController Instance { get; private set; }

    // UNITY METHODS =========================================================
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BillingService.Initialize( this, m_products.ConvertAll( product => product.Definition( BillingService.StoreName ) ) );
    }

    void OnDestroy()
    {
        // Clears Instance only while it still points at this object, so a controller that
        // registered later is kept.
        if( Instance == this )
        {
            Instance = null;
        }
    }
    // ========================================================= UNITY METHODS

    public bool IsInitialised()
    {
        return m_storeProducts != null;
    }

    public Product[] GetProductsArray()
    {
        return m_storeProducts;
    }

    public Product GetProductById( string id )
    {
        // Array.Find throws ArgumentNullException while the array is still null, so check
        // IsInitialised first. It returns null when no product has the id.
        return Array.Find( m_storeProducts, product => product.definition.id == id );
    }

    // STORE EVENTS ==========================================================
    public void OnInitialized( Product[] products )
    {
        // Stored before the callback runs, so the callback can already query the products.
        m_storeProducts = products;
        m_callbacks.OnInitializeSuccess();
    }

    public void OnInitializeFailed( InitializationFailureReason error )
    {
        m_callbacks.OnInitializeFail( error );
    }

    public void OnPurchaseCompleted( Product product )
    {
        m_callbacks.OnPurchaseCompleted( product );
    }

    public void OnPurchaseFailed( Product product, PurchaseFailureReason reason )
    {
        m_callbacks.OnPurchaseFail( product, reason );
    }

    public void OnPurchaseDeferred( Product product )
    {
        m_callbacks.OnDeferred( product );
    }

    public void OnTransactionsRestored( bool success )
    {
        m_callbacks.OnRestore( success );
    }
    // ========================================================== STORE EVENTS
}
