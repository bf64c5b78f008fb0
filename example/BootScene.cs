/*
 * Builds the boot scene's objects for the example host and keeps references to them. Load makes a
 * popup button prefab, then has EngineLoop load the PreTitle scene with a callback that creates
 * the one-button popup, the spinner and the menu. MakePopup, PopupButtonPrefab, Buttons and
 * Caption are public, so other scenes and the host reuse them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boot scene's objects, with their serialized fields set as the scene sets them.
/// </summary>
public class BootScene
{
    public PreTitleMenu Menu;
    public LoadingSpinner Spinner;
    public ConfigurablePopupOneButton Popup;

    public static BootScene Load()
    {
        var scene = new BootScene();
        GameObject buttonPrefab = PopupButtonPrefab();
        // Menu, Spinner and Popup are set only in this callback, so they stay null until
        // EngineLoop runs it.
        EngineLoop.LoadScene("PreTitle", () =>
        {
            scene.Popup = MakePopup<ConfigurablePopupOneButton>("PopupOneButton", buttonPrefab);

            var spinner = new GameObject("Spinner", typeof(Image));
            scene.Spinner = spinner.AddComponent<LoadingSpinner>();
            scene.Menu = new GameObject("PreTitleMenu").AddComponent<PreTitleMenu>();
            // The menu gets the same spinner that Spinner holds, the one whose Image alpha the
            // host watches.
            EngineLoop.SetField(scene.Menu, "spinner", scene.Spinner);

            new GameObject("GameServicesConnectionManager").AddComponent<Alvivik.GameServices.GameServicesConnectionManager>();
        });
        return scene;
    }

    /// <summary>A popup panel: title, message and the panel its buttons go in.</summary>
    public static T MakePopup<T>(string name, GameObject buttonPrefab) where T : ConfigurablePopup
    {
        // The host reads this CanvasGroup's alpha to tell when the popup is fully shown.
        var root = new GameObject(name, typeof(CanvasGroup));
        T popup = root.AddComponent<T>();
        EngineLoop.SetField(popup, "m_title", Text(root, "Title"));
        EngineLoop.SetField(popup, "m_message", Text(root, "Message"));
        // Buttons finds this child by its name, so the two names must match.
        var buttons = new GameObject("Buttons");
        buttons.transform.SetParent(root.transform);
        EngineLoop.SetField(popup, "m_buttonsPanel", buttons);
        EngineLoop.SetField(popup, "m_buttonPrefab", buttonPrefab);
        return popup;
    }

    public static GameObject PopupButtonPrefab()
    {
        return EngineLoop.Prefab("PopupButton", go =>
        {
            var button = go.AddComponent<PopupButton>();
            EngineLoop.SetField(button, "m_caption", Text(go, "Caption"));
            go.AddComponent<Button>().onClick.AddPersistentListener(button, "OnPressed");
        });
    }

    static TextMeshProUGUI Text(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>The popup's buttons, in order, once they are shown.</summary>
    public static Button[] Buttons(ConfigurablePopup popup)
    {
        return popup.transform.Find("Buttons").GetComponentsInChildren<Button>();
    }

    public static string Caption(Button button)
    {
        // The button's own object has no text, so this finds the Caption child that the prefab
        // adds.
        return button.GetComponentInChildren<TextMeshProUGUI>().text;
    }
}
