/*
 * Builds the title scene's save-slot objects for the example host and keeps references to them.
 * Load has EngineLoop load the Title scene with a callback that creates the popups, the slot
 * screen with one SaveSlotButton per slot, the layer fade, a shop with a single product card and
 * the cloud check screen. It wires these objects to each other through named fields. The Child and
 * Button helpers make child objects and persistent click listeners, and Label reads a slot's label
 * back by the child name that SlotButton gave it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title menu's save-slot objects, with their serialized fields set as the scene sets them: the
/// slot screen with its slot buttons, layer fade and shop panel, the purchases, the cloud check screen and
/// the popups.
/// </summary>
public class TitleScene
{
    public PickSaveScreen Slots;
    public SaveSlotButton[] SlotButtons;
    public MapUIFade LayerFade;
    public IAPShopPanelBase Shop;
    public Button ShopButton;
    public CheckingCloudScreen CloudCheck;
    public ConfigurablePopupTwoButton TwoButtons;
    public ConfigurablePopupInputText Input;

    public static TitleScene Load(int slotCount = 3)
    {
        var scene = new TitleScene();
        // Each Load makes its own button prefab, separate from the boot scene's.
        GameObject buttonPrefab = BootScene.PopupButtonPrefab();
        // Every field of the returned scene is set only in this callback and stays null until
        // EngineLoop runs it.
        EngineLoop.LoadScene("Title", () =>
        {
            scene.TwoButtons = BootScene.MakePopup<ConfigurablePopupTwoButton>("PopupTwoButtons", buttonPrefab);
            scene.Input = InputPopup(buttonPrefab);

            scene.Slots = new GameObject("PickSaveScreen", typeof(CanvasGroup)).AddComponent<PickSaveScreen>();
            scene.SlotButtons = new SaveSlotButton[slotCount];
            // Slots are named Slot0, Slot1 and so on, so the default slotCount of 3 gives Slot0 to
            // Slot2; the same array goes into m_slotButtons.
            for (int i = 0; i < slotCount; i++) scene.SlotButtons[i] = SlotButton(scene.Slots.gameObject, i);
            EngineLoop.SetField(scene.Slots, "m_slotButtons", scene.SlotButtons);
            scene.LayerFade = new GameObject("LayerFade", typeof(CanvasGroup)).AddComponent<MapUIFade>();
            EngineLoop.SetField(scene.Slots, "m_layerFade", scene.LayerFade);
            Object.Instantiate(Resources.Load<GameObject>("InAppPurchases/IAP"));
            scene.Shop = new GameObject("Shop").AddComponent<IAPShopPanelBase>();
            // The shop starts inactive; the ShopButton's listener calls OpenIAPShop on the slot
            // screen.
            scene.Shop.gameObject.SetActive(false);
            EngineLoop.SetField(scene.Shop, "m_products", Resources.Load<IAPProductCategoryList>("InAppPurchases/IAP_ProductList_UI"));
            var card = Child(scene.Shop.gameObject, "Card").AddComponent<IAPProductCard>();
            // Each child is named after the field it fills, as with the slot labels.
            foreach (string text in new[] { "m_title", "m_story", "m_content", "m_price" })
                EngineLoop.SetField(card, text, Child(card.gameObject, text).AddComponent<TextMeshProUGUI>());
            foreach (string image in new[] { "m_image", "m_cardBackground", "m_unlockedImage" })
                EngineLoop.SetField(card, image, Child(card.gameObject, image).AddComponent<Image>());
            EngineLoop.SetField(scene.Shop, "m_cards", new[] { card });
            EngineLoop.SetField(scene.Slots, "m_iapShop", scene.Shop);

            scene.CloudCheck = new GameObject("CheckingCloudScreen", typeof(CanvasGroup)).AddComponent<CheckingCloudScreen>();
            Child(scene.CloudCheck.gameObject, "Spinner").AddComponent<Image>().gameObject.AddComponent<LoadingSpinner>();
            EngineLoop.SetField(scene.CloudCheck, "m_slotsScreen", scene.Slots);
            EngineLoop.SetField(scene.CloudCheck, "m_waitExtraText", Child(scene.CloudCheck.gameObject, "WaitText").AddComponent<TextMeshProUGUI>());
            EngineLoop.SetField(scene.CloudCheck, "m_disableCloudButton", Button(Child(scene.CloudCheck.gameObject, "DisableCloud"), scene.CloudCheck, "OnDisableCloudPressed"));
            scene.ShopButton = Button(Child(scene.Slots.gameObject, "ShopButton"), scene.Slots, "OpenIAPShop");
        });
        return scene;
    }

    /// <summary>The text input popup: a popup panel with its input field.</summary>
    public static ConfigurablePopupInputText InputPopup(GameObject buttonPrefab)
    {
        var popup = BootScene.MakePopup<ConfigurablePopupInputText>("PopupInputText", buttonPrefab);
        // The input popup is a plain MakePopup popup with an added InputField child that fills
        // m_inputField.
        EngineLoop.SetField(popup, "m_inputField", Child(popup.gameObject, "InputField").AddComponent<TMP_InputField>());
        return popup;
    }

    static SaveSlotButton SlotButton(GameObject screen, int index)
    {
        GameObject go = Child(screen, "Slot" + index);
        var slot = go.AddComponent<SaveSlotButton>();
        EngineLoop.SetField(slot, "m_button", Button(go, slot, "OnPressed"));
        foreach (string label in new[] { "m_saveNameLabel", "m_goldAmountLabel", "m_completionLabel", "m_regionLabel", "m_emptyLabel" })
            EngineLoop.SetField(slot, label, Child(go, label).AddComponent<TextMeshProUGUI>());
        // Only the empty label gets text here; Label finds it by this child name.
        go.transform.Find("m_emptyLabel").GetComponent<TextMeshProUGUI>().text = "Empty";
        EngineLoop.SetField(slot, "m_deleteButton", Button(Child(go, "Delete"), slot, "OnDeleted"));
        EngineLoop.SetField(slot, "m_corruptImage", Child(go, "Corrupt").AddComponent<Image>());
        return slot;
    }

    static Button Button(GameObject go, Object target, string method)
    {
        Button button = go.AddComponent<Button>();
        // Registers the named method on target as a persistent listener, the same way the boot
        // scene's popup button is wired.
        button.onClick.AddPersistentListener(target, method);
        return button;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>A slot button's label, by its field name ("m_saveNameLabel", ...), or null when hidden.</summary>
    public static string Label(SaveSlotButton slot, string field)
    {
        TextMeshProUGUI label = slot.transform.Find(field).GetComponent<TextMeshProUGUI>();
        // A disabled label reads as null, so a hidden label and an empty one differ: "" means the
        // label is shown with no text.
        return label.enabled ? label.text : null;
    }
}
