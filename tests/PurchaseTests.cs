/*
 * Drives the in-app purchase flow against a simulated billing service and checks the messages
 * sent, the saved product list, the result popups, the shop cards and the new-content banner. The
 * constructor records six message types into m_sent, and Sent reads their string or int payloads
 * back. LoadScene publishes the store's products, builds a one-button popup and the purchases
 * prefab in the Title scene, then waits a bounded time for IAPController to initialise.
 * BillingService.PlayerAnswers queues the outcome of each purchase; in the failure test, a
 * purchase with no queued answer ends unpaid.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : EngineTest
{
    /// <summary>
    /// All recorded types share one list in arrival order; Sent filters it by type.
    /// </summary>
    readonly List<IMessage> m_sent = new List<IMessage>();
    ConfigurablePopupOneButton m_popup;

    public PurchaseTests()
    {
        foreach (string type in new[] { "MAP__ADD_GOLD", "MAP__SAVE_GOLD", "CONTENT_UNLOCKER__UNLOCK_ACTOR", "CONTENT_UNLOCKER__UNLOCK_REGION",
            "MAP__PROCESS_PURCHASE_START", "MAP__PROCESS_PURCHASE_END" })
            MessageDispatcher.AddListener(type, m => m_sent.Add(m));
    }

    /// <summary>The title scene's popup and purchases object; the store connects.</summary>
    void LoadScene(bool publishKnight = true, System.Action build = null, System.Action loaded = null)
    {
        BillingService.Publish("gold_pack", "Bag of gold", "0,99 €");
        // Leaving the knight unpublished makes it unknown to the store, as the no-price test
        // needs.
        if (publishKnight) BillingService.Publish("warrior_knight", "The Knight", "2,99 €");
        BillingService.Publish("region_talabecland", "Talabecland", "4,99 €");
        GameObject buttonPrefab = BootScene.PopupButtonPrefab();
        GameObject purchases = Resources.Load<GameObject>("InAppPurchases/IAP");
        EngineLoop.LoadScene("Title", () =>
        {
            m_popup = BootScene.MakePopup<ConfigurablePopupOneButton>("PopupOneButton", buttonPrefab);
            Object.Instantiate(purchases);
            build?.Invoke();
        });
        // loaded runs after the scene loads but before the wait for the store, so work in it
        // happens before any price is known.
        loaded?.Invoke();
        // RunUntil returns whether the condition held within the bound; the test fails if the
        // store never initialises.
        Assert.True(EngineLoop.RunUntil(() => IAPController.Instance.IsInitialised(), 5));
    }

    static IAPProductUIData Product(int category, int index)
    {
        // Indexes the UI product list by category and position: (2,0) is the region card, (1,0)
        // the knight and (0,1) the free follow link.
        return Resources.Load<IAPProductCategoryList>("InAppPurchases/IAP_ProductList_UI").Categories[category].Products[index];
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    IAPProductCard LoadCard(IAPProductUIData product, bool publishKnight = true)
    {
        IAPProductCard card = null;
        LoadScene(publishKnight, () =>
        {
            var go = new GameObject("ProductCard");
            card = go.AddComponent<IAPProductCard>();
            foreach (string text in new[] { "title", "story", "content", "price" })
                EngineLoop.SetField(card, "m_" + text, Child<TextMeshProUGUI>(go, text));
            foreach (string image in new[] { "image", "cardBackground", "unlockedImage" })
                EngineLoop.SetField(card, "m_" + image, Child<Image>(go, image));
        }, () => card.Configure(product));   // the shop fills its cards before the store answers
        return card;
    }

    static string Text(IAPProductCard card, string name)
    {
        var text = card.transform.Find(name).GetComponent<TextMeshProUGUI>();
        // A disabled text reads as null, so a card hiding its price can't pass with stale text.
        return text.enabled ? text.text : null;
    }

    static bool Shown(IAPProductCard card, string name) { return card.transform.Find(name).gameObject.activeSelf; }

    GameObject LoadBanner()
    {
        LoadScene();
        GameObject banner = null;
        EngineLoop.LoadScene("Map", () =>
        {
            banner = new GameObject("NewContentBanner");
            var script = banner.AddComponent<IAPNewContentBanner>();
            EngineLoop.SetField(script, "m_flamesObject", Child<Image>(banner, "Flames").gameObject);
            EngineLoop.SetField(script, "m_bannerObject", Child<RectTransform>(banner, "Banner").gameObject);
            new GameObject("NewContentBannerMap").AddComponent<IAPNewContentBannerMap>();
        });
        EngineLoop.Frame();
        return banner;
    }

    string[] Sent(string type)
    {
        // A StringValue payload gives its string and an IntValue its digits, for example 1000 as
        // "1000"; other payloads give "".
        return m_sent.Where(m => m.Type == type).Select(m => m.Data is MessageDispatcherBasicTypes.StringValue s ? s.Value
            : m.Data is MessageDispatcherBasicTypes.IntValue i ? i.Value.ToString() : "").ToArray();
    }

    string[] PopupTexts()
    {
        // Waits 0.6 s for the popup fade, then returns title, body and the one button's caption.
        EngineLoop.RunSeconds(0.6f);
        Button button = BootScene.Buttons(m_popup).Single();
        return m_popup.GetComponentsInChildren<TextMeshProUGUI>().Take(2).Select(t => t.text).Append(BootScene.Caption(button)).ToArray();
    }

    void PressPopupButton()
    {
        BootScene.Buttons(m_popup).Single().Press();
        EngineLoop.RunSeconds(0.6f);
    }

    static string[] Saved()
    {
        // Reads back the saved product ids in stored order.
        return ((WQIAPContentSave)SaveDataManager.Load(SaveDataManager.DataListNames.IAP, false)).Products.ToArray();
    }

    [Fact]
    public void CompletedPurchasesUnlockTheirContentAndShowOnePopupEach()
    {
        LoadScene();
        // Three paid purchases are queued and completed before a single frame runs.
        foreach (string id in new[] { "gold_pack", "warrior_knight", "region_talabecland" })
        {
            BillingService.PlayerAnswers.Enqueue(PurchaseAnswer.Paid);
            BillingService.Purchase(id);
        }
        EngineLoop.Frame();

        // Gold adds 1000 and saves once; the actor unlocks are Knight and Ranger between them;
        // only the knight and region are saved, not the gold.
        Assert.Equal(new[] { "1000" }, Sent("MAP__ADD_GOLD"));
        Assert.Single(Sent("MAP__SAVE_GOLD"));
        Assert.Equal(new[] { "Knight", "Ranger" }, Sent("CONTENT_UNLOCKER__UNLOCK_ACTOR"));
        Assert.Equal(new[] { "Talabecland" }, Sent("CONTENT_UNLOCKER__UNLOCK_REGION"));
        Assert.Equal(3, Sent("MAP__PROCESS_PURCHASE_END").Length);
        Assert.Equal(new[] { "warrior_knight", "region_talabecland" }, Saved());

        // One popup per purchase, shown in purchase order, each appearing after the previous one
        // is dismissed.
        Assert.Equal(new[] { "Purchase complete", "Bag of gold is yours. Thank you for your support!", "Great!" }, PopupTexts());
        PressPopupButton();
        Assert.Equal("The Knight is yours. Thank you for your support!", PopupTexts()[1]);
        PressPopupButton();
        Assert.Equal("Talabecland is yours. Thank you for your support!", PopupTexts()[1]);
        PressPopupButton();
        Assert.False(m_popup.gameObject.activeSelf);
    }

    [Fact]
    public void AnUnpaidPurchaseShowsTheFailurePopup()
    {
        LoadScene();
        // With no answer queued the purchase fails: a failure popup, one end message, no unlock
        // and nothing saved.
        BillingService.Purchase("warrior_knight");
        EngineLoop.Frame();

        Assert.Equal(new[] { "Purchase failed", "The purchase could not be completed. Nothing has been charged.", "Continue" }, PopupTexts());
        Assert.Single(Sent("MAP__PROCESS_PURCHASE_END"));
        Assert.Empty(Sent("CONTENT_UNLOCKER__UNLOCK_ACTOR"));
        Assert.False(WQIAPContentUnlocker.IsProductSaved("warrior_knight"));
    }

    [Fact]
    public void ADeferredPurchaseShowsItsPopupAndLaterCompletionsStillShowTheirs()
    {
        LoadScene();
        BillingService.PlayerAnswers.Enqueue(PurchaseAnswer.Deferred);
        BillingService.Purchase("warrior_knight");
        EngineLoop.Frame();
        // A deferred purchase shows the pending popup and still sends the end message.
        Assert.Equal(new[] { "Purchase pending", "The Knight will be unlocked as soon as the purchase is approved.", "OK" }, PopupTexts());
        Assert.Single(Sent("MAP__PROCESS_PURCHASE_END"));
        PressPopupButton();

        BillingService.PlayerAnswers.Enqueue(PurchaseAnswer.Paid);
        BillingService.Purchase("warrior_knight");
        EngineLoop.Frame();
        // A later paid purchase of the same product still gets its completion popup.
        Assert.Equal("Purchase complete", PopupTexts()[0]);
    }

    [Fact]
    public void SavedUnlocksAndStoreReceiptsAreAppliedWhenTheStoreConnects()
    {
        // A saved unlock and an owned store receipt are both applied when the store connects, and
        // the saved list then holds each once.
        SaveDataManager.Save(SaveDataManager.DataListNames.IAP, new WQIAPContentSave(new List<string> { "warrior_knight" }));
        BillingService.Own("region_talabecland");
        LoadScene();

        Assert.Equal(new[] { "Knight", "Ranger" }, Sent("CONTENT_UNLOCKER__UNLOCK_ACTOR"));
        Assert.Equal(new[] { "Talabecland" }, Sent("CONTENT_UNLOCKER__UNLOCK_REGION"));
        Assert.Equal(new[] { "warrior_knight", "region_talabecland" }, Saved());
    }

    [Fact]
    public void PurchasedCoinsAreStoredCountedAndConsumed()
    {
        LoadScene();
        WQIAPContentUnlocker.StoreCoinsPurchased(300);
        WQIAPContentUnlocker.StoreCoinsPurchased(200);

        // Coins of 300 and 200 survive a restart and add up to 500; consuming them resets the
        // count to 0, and they never appear in the product list.
        EngineLoop.Reset(DataPath);   // the next start reads them back
        LoadScene();
        Assert.Equal(500, WQIAPContentUnlocker.AmountOfPurchasedCoins());
        WQIAPContentUnlocker.ConsumeCoinsPurchased();
        Assert.Equal(0, WQIAPContentUnlocker.AmountOfPurchasedCoins());
        Assert.Empty(Saved());
    }

    [Fact]
    public void AFreeLinkProductOpensItsLinkUnlocksItsCoinsAndShowsThePopup()
    {
        LoadScene();
        // A free link product opens its link, adds 200 gold, saves its id and shows the thank-you
        // popup.
        WQIAPFreePurchases.UnlockFreePurchases(Product(0, 1));

        Assert.Contains("[device] open URL https://example.com/follow", Debug.Lines);
        Assert.Equal(new[] { "200" }, Sent("MAP__ADD_GOLD"));
        Assert.True(WQIAPContentUnlocker.IsProductSaved("gold_follow"));
        Assert.Equal("Follow us is yours. Thank you for your support!", PopupTexts()[1]);
        // The start message is sent at once, but the end message only once the popup is dismissed.
        Assert.Single(Sent("MAP__PROCESS_PURCHASE_START"));
        Assert.Empty(Sent("MAP__PROCESS_PURCHASE_END"));
        PressPopupButton();
        Assert.Single(Sent("MAP__PROCESS_PURCHASE_END"));
    }

    [Fact]
    public void AShopCardShowsItsProductAndThePriceOnceTheStoreConnects()
    {
        SaveDataManager.Save(SaveDataManager.DataListNames.IAP, new WQIAPContentSave(new List<string> { "region_talabecland" }));
        // The card is configured before the store connects, yet it shows the price afterwards; the
        // saved id makes the unlocked image show.
        IAPProductCard card = LoadCard(Product(2, 0));

        Assert.Equal("Talabecland", Text(card, "title"));
        Assert.Equal("Dark forests full of danger and treasure.", Text(card, "story"));
        Assert.Equal("A new region and the Ranger", Text(card, "content"));
        Assert.Equal("region_talabecland", card.transform.Find("image").GetComponent<Image>().sprite.name);
        Assert.Equal("card_background", card.transform.Find("cardBackground").GetComponent<Image>().sprite.name);
        Assert.Equal("4,99 €", Text(card, "price"));
        Assert.True(Shown(card, "unlockedImage"));
    }

    [Fact]
    public void AProductTheStoreDoesNotKnowShowsNoPrice()
    {
        // An unpublished product's price text is disabled, and it isn't shown as unlocked.
        IAPProductCard card = LoadCard(Product(1, 0), publishKnight: false);

        Assert.Equal("The Knight", Text(card, "title"));
        Assert.Null(Text(card, "price"));
        Assert.False(Shown(card, "unlockedImage"));
    }

    [Fact]
    public void TheNewContentBannerShowsOnTheMapHidesAndStaysHiddenOnceVisited()
    {
        GameObject banner = LoadBanner();
        var rect = (RectTransform)banner.transform.Find("Banner");
        // The banner stays inactive until a region is entered.
        Assert.False(banner.activeSelf);

        var controller = new GameObject("Map").AddComponent<MapController>();
        controller.CurrentData = new MapConfigData();
        MessageDispatcher.SendMessage(new MapStateRegion(controller), "MAP__ON_ENTER_REGION", null, 0f);
        // After 1.1 s the banner is active and in place at (0,0).
        EngineLoop.RunSeconds(1.1f);
        Assert.True(banner.activeSelf);
        Assert.Equal(Vector2.zero, rect.anchoredPosition);

        MessageDispatcher.SendMessage("MAP__OPEN_INVENTORY");
        // Opening the inventory slides the banner to (400,0) and hides it within 0.6 s.
        EngineLoop.RunSeconds(0.6f);
        Assert.False(banner.activeSelf);
        Assert.Equal(new Vector2(400f, 0f), rect.anchoredPosition);

        // After the visit message, opening a point doesn't bring the banner back.
        MessageDispatcher.SendMessage(IAPNewContentBanner.VISIT_NEW_CONTENT);
        MessageDispatcher.SendMessage("MAP__ON_POINT_OPENED");
        EngineLoop.RunSeconds(0.6f);
        Assert.False(banner.activeSelf);
    }

    [Fact]
    public void TheBannerStaysHiddenWhenNoProductCameSinceTheLastVisit()
    {
        // With a stored count of 3 and a visited value of 1, entering the world map leaves the
        // banner hidden.
        PlayerPrefs.SetInt(IAPNewContentBanner.LAST_PRODUCTS_COUNT, 3);
        PlayerPrefs.SetInt(IAPNewContentBanner.LAST_PRODUCTS_VISITED, 1);
        GameObject banner = LoadBanner();

        MessageDispatcher.SendMessage("MAP__ON_ENTER_WORLD_MAP_COMPLETED");
        EngineLoop.RunSeconds(0.6f);
        Assert.False(banner.activeSelf);
    }
}
