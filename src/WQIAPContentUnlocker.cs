/*
 * Keeps the list of purchased product ids, applies what each purchase grants and persists the list
 * through SaveDataManager. The last instance to run Awake becomes the one behind every static
 * method. Saved data is loaded only when both save data and IAP are initialised. InitialUnlock
 * then records receipts for non-consumables and subscriptions and re-sends region and actor
 * unlocks for everything in the list. New purchases go through UnlockProductInternal, which finds
 * the catalogue entry by store id and acts according to its subclass. Purchased coins are tracked
 * in the same list as an entry made of COINS_ followed by a number.
 */
using System.Collections.Generic;
using UnityEngine;

using com.ootii.Messages;
using UnityEngine.Purchasing;

[System.Serializable]
public class WQIAPContentSave : SaveDataBaseObject
{
    /// <summary>
    /// Store ids of unlocked products, plus the COINS_ entry maintained by WQIAPContentUnlocker.
    /// </summary>
    private List<string> m_products = new List<string>();

    public WQIAPContentSave()
    {
    }

    /// <summary>
    /// Keeps the given list itself rather than a copy, so the save object and WQIAPContentUnlocker
    /// share one list instance.
    /// </summary>
    public WQIAPContentSave(List<string> list)
    {
        m_products = list;
    }

    public List<string> Products
    {
        get { return m_products; }
        set { m_products = value; }
    }
}

public class WQIAPContentUnlocker : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every static method reads through it, so they all require an instance that has
    /// already run Awake.
    /// </summary>
    private static WQIAPContentUnlocker m_instance;
    private const string COINS_PREFIX = "COINS_";

    [SerializeField]
    private IAPProductCategoryList m_products;

    private MessageDispatcherUtility.Listener[] m_listeners;

    /// <summary>
    /// Replaced by the saved list in LoadIAP, and otherwise starts empty.
    /// </summary>
    private List<string> m_unlockedProducts = new List<string>();

    public IAPProductCategoryList Products
    {
        get { return m_products; }
        set { m_products = value; }
    }

    // STATIC METHODS =======================================================
    public static bool IsProductSaved( string productID )
    {
        return m_instance.m_unlockedProducts.Contains(productID);
    }
    
    public static bool IsProductSaved(UnityEngine.Purchasing.Product product)
    {
        return m_instance.m_unlockedProducts.Contains(product.definition.id);
    }

    public static void UnlockProduct(UnityEngine.Purchasing.Product product)
    {
        m_instance.UnlockProductInternal(product.definition.id);
    }

    public static void UnlockProduct(string productID)
    {
        m_instance.UnlockProductInternal(productID);
    }

    public static void StoreCoinsPurchased(int amount)
    {
        m_instance.StoreCoinsPurchasedInternal(amount);
    }

    public static int AmountOfPurchasedCoins()
    {
        // Returns the number after the prefix of the first COINS_ entry, or 0 if there is none.
        // For example, "COINS_250" gives 250, and a non-numeric suffix makes int.Parse throw.
        foreach (string productID in m_instance.m_unlockedProducts)
        {
            if( productID.StartsWith(COINS_PREFIX) )
            {
                return int.Parse(productID.Substring(COINS_PREFIX.Length));
            }
        }

        return 0;
    }

    public static void ConsumeCoinsPurchased()
    {
        m_instance.ConsumeCoinsPurchasedInternal();
    }
    // ======================================================= STATIC METHODS

    // UNITY METHDOS =========================================================
    void Awake()
    {
        m_instance = this;

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener(WQIAPCallbacks.IAP_POST_INITIALIZE, OnIAPInitialized)
        );

        // Both this subscription and the IAP message lead to LoadIAP, and its guard lets whichever
        // of the two arrives second perform the load.
        SaveDataManager.Instance.OnIntialized += OnSaveDataInitialized;
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }
    // ========================================================= UNITY METHDOS

    // CALLBACKS =============================================================
    private void OnIAPInitialized(IMessage rmessage)
    {
        LoadIAP();
    }

    private void OnSaveDataInitialized()
    {
        LoadIAP();
    }
    // ============================================================= CALLBACKS

    private void LoadIAP()
    {
        // Needs both sources ready, because receipts and product types come from the IAP store and
        // the unlocked list comes from save data.
        if (SaveDataManager.IsInitialized && IAPController.Instance != null && IAPController.Instance.IsInitialised())
        {
            WQIAPContentSave saveData = SaveDataManager.Load(SaveDataManager.DataListNames.IAP) as WQIAPContentSave;
            if (saveData != null)
            {
                // Takes the saved list as is. If nothing was loaded, the current list is kept.
                m_unlockedProducts = saveData.Products;
            }

            InitialUnlock();
        }
    }

    private void MarkProductAsUnlocked(IAPProductUIData productToUnlock)
    {
        // Duplicates are skipped, so the save happens only when an id is new.
        if (!m_unlockedProducts.Contains(productToUnlock.StoreId))
        {
            m_unlockedProducts.Add(productToUnlock.StoreId);
            SaveDataManager.Save(SaveDataManager.DataListNames.IAP, new WQIAPContentSave(m_unlockedProducts));
        }
    }

    private void UnlockProductInternal(string productID)
    {
        IAPProductUIData productToUnlock = null;

        productToUnlock = GetUIProduct(productID);
        if (productToUnlock != null)
        {
            // Coins are added every time, but only Link-type coin entries are also recorded, so
            // StoreProduct coin entries never enter the saved list.
            if (productToUnlock is IAPProductUICoins)
            {
                AddCoinsToInventory(productToUnlock as IAPProductUICoins);

                if (productToUnlock.ProductType == IAPProductUIData.IAPPoductType.Link)
                {
                    MarkProductAsUnlocked(productToUnlock);
                }
            }
            else if (productToUnlock is IAPProductUICharacter)
            {
                UnlockActor(productToUnlock as IAPProductUICharacter);
                MarkProductAsUnlocked(productToUnlock);
            }
            else if (productToUnlock is IAPProductUIRegion)
            {
                UnlockRegion(productToUnlock as IAPProductUIRegion);
                MarkProductAsUnlocked(productToUnlock);
            }
        }

        // Sent even when no catalogue entry matches, in which case the payload is null.
        MessageDispatcher.SendMessage(this, "MAP__PURCHASE_COMPLETED", productToUnlock, 0);
    }


    private IAPProductUIData GetUIProduct(string productId)
    {
        // Linear search across all categories. The first entry with a matching StoreId wins, and
        // null means no match.
        foreach (IAPProductCategory category in Products.Categories)
        {
            foreach (IAPProductUIData product in category.Products)
            {
                if (product.StoreId == productId)
                {
                    return product;
                }
            }
        }

        return null;
    }

    private void InitialUnlock()
    {
        foreach (IAPProductCategory category in Products.Categories)
        {
            foreach (IAPProductUIData product in category.Products)
            {
                // Link entries have no store product, so only StoreProduct entries are checked for
                // receipts.
                if (product.ProductType != IAPProductUIData.IAPPoductType.Link)
                {
                    Product storeProduct = IAPController.Instance.GetProductById(product.StoreId);
                    // Only non-consumables and subscriptions that have a receipt are recorded
                    // here, so consumables are not restored this way.
                    if (storeProduct != null && (storeProduct.definition.type == ProductType.NonConsumable || storeProduct.definition.type == ProductType.Subscription))
                    {
                        if (storeProduct.hasReceipt)
                        {
                        	MarkProductAsUnlocked(product);
                        }
                    }
                }

                // Also runs for entries that were already saved, re-sending region and actor
                // unlocks on each load. Coin entries are not re-granted here.
                if (m_unlockedProducts.Contains(product.StoreId))
                {
                    if (product is IAPProductUIRegion)
                    {
                        UnlockRegion(product as IAPProductUIRegion);
                    }
                    else if (product is IAPProductUICharacter)
                    {
                        UnlockActor(product as IAPProductUICharacter);
                    }
                }
            }
        }
    }

    private void UnlockRegion(IAPProductUIRegion iapProductUIRegion)
    {
        // The region unlock is sent first, then one actor-unlock message for each name in
        // ActorsUnlocked.
        MessageDispatcher.SendMessage(this, "CONTENT_UNLOCKER__UNLOCK_REGION", new MessageDispatcherBasicTypes.StringValue(iapProductUIRegion.RegionName), 0.0f);

        foreach (string actorName in iapProductUIRegion.ActorsUnlocked)
        {
            MessageDispatcher.SendMessage(this, "CONTENT_UNLOCKER__UNLOCK_ACTOR", new MessageDispatcherBasicTypes.StringValue(actorName), 0.0f);
        }
    }

    private void UnlockActor(IAPProductUICharacter iapProductUICharacter)
    {
        MessageDispatcher.SendMessage(this, "CONTENT_UNLOCKER__UNLOCK_ACTOR", new MessageDispatcherBasicTypes.StringValue(iapProductUICharacter.WarriorToUnlock), 0.0f);
    }

    private void AddCoinsToInventory(IAPProductUICoins iapProductUICoins)
    {
        // Adds the gold first and then sends a request to save it.
        MessageDispatcher.SendMessage(this, "MAP__ADD_GOLD", new MessageDispatcherBasicTypes.IntValue(iapProductUICoins.CoinsAmount), 0.0f);
        MessageDispatcher.SendMessage("MAP__SAVE_GOLD");
    }

    private void StoreCoinsPurchasedInternal(int amount)
    {
        int indexOfExisting = -1;
        int newAmount = amount;
        // Merges into the first COINS_ entry, so an existing COINS_50 plus 30 becomes COINS_80.
        // With no such entry, COINS_30 is appended instead.
        for (int i = 0; i < m_unlockedProducts.Count; i++)
        {
            if( m_unlockedProducts[i].StartsWith(COINS_PREFIX) )
            {
                indexOfExisting = i;
                newAmount += int.Parse(m_unlockedProducts[i].Substring(COINS_PREFIX.Length));
                m_unlockedProducts[indexOfExisting] = COINS_PREFIX + newAmount;
                break;
            }
        }

        if( indexOfExisting < 0 )
        {
            m_unlockedProducts.Add(COINS_PREFIX + newAmount);
        }

        SaveDataManager.Save(SaveDataManager.DataListNames.IAP, new WQIAPContentSave(m_unlockedProducts));
    }

    private void ConsumeCoinsPurchasedInternal()
    {
        // Removes only the first COINS_ entry, and saves the list even when no entry was found.
        for (int i = 0; i < m_unlockedProducts.Count; i++)
        {
            if (m_unlockedProducts[i].StartsWith(COINS_PREFIX))
            {
                m_unlockedProducts.RemoveAt(i);
                break;
            }
        }

        SaveDataManager.Save(SaveDataManager.DataListNames.IAP, new WQIAPContentSave(m_unlockedProducts));
    }

    /// <summary>
    /// Logs every entry of the unlocked list, one per line, under a "Purchases:" header.
    /// </summary>
    private void DumpPurchases()
    {
        string toDump = "Purchases:";
        foreach (string purchased in m_unlockedProducts)
        {
            toDump += "\n" + purchased;
        }

        Debug.Log(toDump);
    }
}
