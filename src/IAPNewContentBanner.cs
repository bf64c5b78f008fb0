/*
 * Shows or hides a "new content" banner in response to dispatcher messages, and decides whether it
 * may appear by comparing the store's product count with a count kept in PlayerPrefs. Awake builds
 * the fade and slide transitions and registers the three listeners. Start snaps both transitions
 * out, refreshes the stored count and deactivates the object. The listeners are removed only in
 * OnDestroy, so a show message can still reactivate the inactive object. Once a visit message sets
 * the visited flag, show requests are ignored until the product count grows again.
 */
using UnityEngine;
using Alvivik;
using com.ootii.Messages;
using UnityEngine.UI;

public class IAPNewContentBanner : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key holding the number of store products seen at the last check.
    /// </summary>
    public static readonly string LAST_PRODUCTS_COUNT = "IAP__LAST_PRODUCTS_COUNT";
    /// <summary>
    /// PlayerPrefs flag that is 1 once the player has visited the new content, and 0 or absent
    /// while the banner may still show.
    /// </summary>
    public static readonly string LAST_PRODUCTS_VISITED = "IAP__LAST_PRODUCTS_VISITED";
    /// <summary>
    /// Message names that other scripts send to drive this banner, such as IAPNewContentBannerMap.
    /// </summary>
    public static readonly string SHOW_NEW_CONTENT = "IAP__SHOW_NEW_CONTENT_BANNER";
    public static readonly string HIDE_NEW_CONTENT = "IAP__HIDE_NEW_CONTENT_BANNER";
    public static readonly string VISIT_NEW_CONTENT = "IAP__VISIT_NEW_CONTENT_BANNER";


    [SerializeField]
    private GameObject m_flamesObject;

    [SerializeField]
    private GameObject m_bannerObject;

    private AlphaTransition m_flamesTransition;
    private MoveTransition m_bannerTransition;

    private MessageDispatcherUtility.Listener[] m_listeners;

    private float OUT_OFFSET
    {
        get { return 400.0f; }
    }

    // UNITY METHODS =========================================================
    void Awake()
    {
        m_flamesTransition = new AlphaTransition(m_flamesObject.GetComponent<Image>(), -1.0f);
        m_bannerTransition = new MoveTransition(m_bannerObject.GetComponent<RectTransform>(), OUT_OFFSET, 0.0f, true);

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener(SHOW_NEW_CONTENT, ShowBanner),
            new MessageDispatcherUtility.Listener(HIDE_NEW_CONTENT, HideBanner),
            new MessageDispatcherUtility.Listener(VISIT_NEW_CONTENT, VisitNewContent)
        );
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }

    void Start()
    {
        m_flamesTransition.SetOut();
        m_bannerTransition.SetOut();

        CheckForNewProducts();

        gameObject.SetActive(false);
    }
    // ========================================================= UNITY METHODS

    private void ShowBanner(IMessage message)
    {
        if (ShouldShowBanner())
        {
            gameObject.SetActive(true);

            m_flamesTransition.MoveIn(0.5f, 0.0f);
            m_bannerTransition.MoveIn(0.5f, 0.0f);
        }
    }
    
    private void HideBanner(IMessage message)
    {
        m_flamesTransition.MoveOut(0.5f, 0.0f);
        // Deactivation waits for the slide-out's completion callback, so the object stays active
        // while the animation plays.
        m_bannerTransition.MoveOut(0.5f, 0.0f, () =>
        {
            gameObject.SetActive(false);
        });
    }

    private void VisitNewContent(IMessage rmessage)
    {
        PlayerPrefs.SetInt(LAST_PRODUCTS_VISITED, 1);
        // Unlike HideBanner, this snaps both transitions out with no animation, so the object can
        // be deactivated at once.
        m_flamesTransition.SetOut();
        m_bannerTransition.SetOut();
        gameObject.SetActive(false);
    }

    private bool ShouldShowBanner()
    {
        int lastProductsVisited = PlayerPrefs.GetInt(LAST_PRODUCTS_VISITED, 0);

        return lastProductsVisited < 1;
    }

    private static void CheckForNewProducts()
    {
        int lastProductsCount = PlayerPrefs.GetInt(LAST_PRODUCTS_COUNT, 0);

        if (IAPController.Instance.IsInitialised())
        {
            UnityEngine.Purchasing.Product[] currentProducts = IAPController.Instance.GetProductsArray();

            // Only growth counts. For example, with 3 stored and 5 returned by the store, it
            // stores 5 and clears the visited flag so the banner may show again. An equal or
            // smaller count changes nothing, and nothing is updated before IAP has initialised.
            if (currentProducts.Length > lastProductsCount)
            {
                PlayerPrefs.SetInt(LAST_PRODUCTS_COUNT, currentProducts.Length);
                PlayerPrefs.SetInt(LAST_PRODUCTS_VISITED, 0);
            }
        }
    }
}
