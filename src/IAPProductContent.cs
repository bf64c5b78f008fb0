/*
 * Defines the card that displays one IAP product and the serialized data the product catalogue is
 * built from. A category list asset holds categories, each holding product entries whose
 * localisation ids are translated on every property read. Subclasses of the product entry carry
 * what a purchase grants (a region and actors, a warrior, or coins), and WQIAPContentUnlocker
 * picks its action by their runtime type. Cards are filled through Configure and read their
 * unlocked state from WQIAPContentUnlocker. They re-run Configure when the IAP initialisation
 * message arrives, so the localized price can appear once the store is ready.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using FullInspector;
using System.Collections.Generic;
using I2.Loc;
using com.ootii.Messages;

/* MONO BEHAVIORS */
public class IAPProductCard : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI m_title;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_story;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_content;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_price;
    [SerializeField]
    private UnityEngine.UI.Image m_image;
    [SerializeField]
    private UnityEngine.UI.Image m_cardBackground;
    [SerializeField]
    private UnityEngine.UI.Image m_unlockedImage;

    /// <summary>
    /// Last product passed to Configure, kept so OnIAPInitialize can rebuild the card with the same
    /// data.
    /// </summary>
    private IAPProductUIData m_product;
    /// <summary>
    /// Filled in Awake with the card's child objects. ContentVisible toggles exactly these, so
    /// children added later are not affected.
    /// </summary>
    private List<GameObject> m_children = new List<GameObject>();
    private MessageDispatcherUtility.Listener[] m_listeners;

    public IAPProductUIData CardProduct
    {
        get { return m_product; }
    }

    // UNITY METHODS =========================================================
    void Awake()
    {
        m_children = gameObject.GetChildren();

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener(WQIAPCallbacks.IAP_POST_INITIALIZE, OnIAPInitialize)
        );
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }
    // ========================================================= UNITY METHODS

    // CALLBACKS =============================================================
    private void OnIAPInitialize(IMessage rmessage)
    {
        // If no product has been configured yet, this passes null and only hides the card's
        // children.
        Configure(m_product); // re-configure the card
    }
    // ============================================================= CALLBACKS

    public void Configure(IAPProductUIData product)
    {
        m_product = product;

        // ContentVisible both decides and applies visibility. A null product hides every cached
        // child and skips all field updates.
        if (ContentVisible(product))
        {
            m_title.text = product.DisplayName;
            m_story.text = product.History;
            m_content.text = product.Content;
            m_image.sprite = product.Image.Load();
            m_cardBackground.sprite = product.Background.Load();

            // Goes through WQIAPContentUnlocker's static instance, so that component must already
            // have run Awake.
            bool unlocked = WQIAPContentUnlocker.IsProductSaved(product.StoreId);
            m_unlockedImage.gameObject.SetActive(unlocked);

            // The price stays hidden for Link products, before IAP initialisation, and when the
            // store has no product with this StoreId. It is filled in only when all three checks
            // pass.
            m_price.enabled = false;
            if (product.ProductType == IAPProductUIData.IAPPoductType.StoreProduct &&
                IAPController.Instance.IsInitialised())
            {
                Product storeProduct = IAPController.Instance.GetProductById(product.StoreId);

                if (storeProduct != null)
                {
                    m_price.text = storeProduct.metadata.localizedPriceString;
                    m_price.enabled = true;
                }
            }
        }
    }

    private bool ContentVisible(IAPProductUIData product)
    {
        var visible = product != null;
        foreach (var child in m_children)
        {
            child.SetActive(visible);
        }

        return visible;
    }

    public void SetProductAsUnlocked(bool unlocked)
    {
        // Sets the unlocked badge directly, without reconfiguring texts, images or price.
        m_unlockedImage.gameObject.SetActive(unlocked);
    }

    public bool IsUnlocked()
    {
        return true;
    }
}

[System.Serializable]
public class IAPProductCategory
{
    [SerializeField]
    private LocalisationIdReference m_category;

    [SerializeField]
    private List<IAPProductUIData> m_products = new List<IAPProductUIData>();

    public List<IAPProductUIData> Products
    {
        get { return m_products; }
        set { m_products = value; }
    }

    public string Category
    {
        // Translated on each read, so the current language is used. LocId exposes the raw id
        // instead.
        get { return LocalizationManager.GetTermTranslation(m_category.LocalisationId); }
    }

    public string LocId
    {
        get { return m_category.LocalisationId; }
    }
}

/* OBJECTS */
[CreateAssetMenu(fileName = "IAP_ProductList_UI", menuName = "Alvivik/IAP_ProductList_UI", order = -1)]
public class IAPProductCategoryList : BaseScriptableObject
{
    /// <summary>
    /// WQIAPContentUnlocker walks this whole list to find products by store id.
    /// </summary>
    [SerializeField]
    private List<IAPProductCategory> m_categories = new List<IAPProductCategory>();

    public List<IAPProductCategory> Categories
    {
        get { return m_categories; }
        set { m_categories = value; }
    }
}

[System.Serializable]
public class IAPProductUIData
{
    /// <summary>
    /// StoreProduct entries are looked up in the IAP store for price and receipts, while Link
    /// entries are skipped by those store checks.
    /// </summary>
    public enum IAPPoductType
    {
        StoreProduct,
        Link
    }

    [SerializeField]
    private IAPPoductType m_productType;

    [SerializeField]
    private LocalisationIdReference m_shortNameLocId;
    [SerializeField]
    private LocalisationIdReference m_displayNameLocId;
    [SerializeField]
    private LocalisationIdReference m_historyLocId;
    [SerializeField]
    private LocalisationIdReference m_contentLocId;
    [InspectorIndent]
    [SerializeField]
    private IAPImageReference m_image;
    [SerializeField]
    [InspectorIndent]
    private IAPImageReference m_background;
    /// <summary>
    /// This key is shared with the IAP store's product id and with the saved unlock list, and
    /// entries are matched against it by exact string comparison.
    /// </summary>
    [SerializeField]
    private string m_storeId = string.Empty;

    /// <summary>
    /// The FullInspector attribute names the private IsLink property, so this field is shown only
    /// for Link entries; renaming IsLink changes that.
    /// </summary>
    [SerializeField]
    [InspectorShowIf("IsLink")]
    private string m_link = string.Empty;

    public string StoreId
    {
        get { return m_storeId; }
    }

    public string ShortName
    {
        get { return LocalizationManager.GetTermTranslation(m_shortNameLocId.LocalisationId); }
    }

    public string DisplayName
    {
        get { return LocalizationManager.GetTermTranslation(m_displayNameLocId.LocalisationId); }
    }

    public string History
    {
        get { return LocalizationManager.GetTermTranslation(m_historyLocId.LocalisationId); }
    }

    public string Content
    {
        get { return LocalizationManager.GetTermTranslation(m_contentLocId.LocalisationId); }
    }

    public IAPImageReference Image
    {
        get { return m_image; }
        set { m_image = value; }
    }

    public IAPImageReference Background
    {
        get { return m_background; }
        set { m_background = value; }
    }

    public IAPPoductType ProductType
    {
        get { return m_productType; }
    }

    public string Link
    {
        get { return m_link; }
    }

    private bool IsLink
    {
        get { return m_productType == IAPPoductType.Link; }
    }
}

/// <summary>
/// Granting a region also grants each actor name listed in ActorsUnlocked, through
/// WQIAPContentUnlocker.UnlockRegion.
/// </summary>
public class IAPProductUIRegion : IAPProductUIData
{
    [SerializeField]
    private string m_regionName = string.Empty;
    [SerializeField]
    private List<string> m_actorsUnlocked = new List<string>();

    public string RegionName
    {
        get { return m_regionName; }
        set { m_regionName = value; }
    }

    public List<string> ActorsUnlocked
    {
        get { return m_actorsUnlocked; }
        set { m_actorsUnlocked = value; }
    }
}

/// <summary>
/// Grants the warrior named by WarriorToUnlock through an actor-unlock message.
/// </summary>
public class IAPProductUICharacter : IAPProductUIData
{
    [SerializeField]
    private string m_warriorToUnlock = string.Empty;

    public string WarriorToUnlock
    {
        get { return m_warriorToUnlock; }
        set { m_warriorToUnlock = value; }
    }
}

/// <summary>
/// Coins are added to the gold inventory on each purchase, and the amount is 100 unless the asset
/// sets another value.
/// </summary>
public class IAPProductUICoins : IAPProductUIData
{
    [SerializeField]
    private int m_coinsAmount = 100;

    public int CoinsAmount
    {
        get
        {
            return m_coinsAmount;
        }
        set
        {
            m_coinsAmount = value;
        }
    }
}
