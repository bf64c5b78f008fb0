/*
 * Checks PlayerPreferencesManager and the settings controls against PlayerPrefs, MasterAudio,
 * haptics and I2 localization. Preference tests collect the float payloads of the music and
 * effects volume messages into a dictionary, start the manager in the title scene, and reset
 * EngineLoop on the same data path to play the next launch. Control tests build minimal GameObject
 * hierarchies by hand, set private fields with EngineLoop.SetField and wire buttons with
 * persistent listeners. They then read back dropdown options, captions and labels.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : EngineTest
{
    /// <summary>
    /// Keyed by message type, so only the last value of each type is kept. Broadcast throws
    /// KeyNotFoundException if either type was never sent.
    /// </summary>
    readonly Dictionary<string, float> m_volumes = new Dictionary<string, float>();

    (float, float) Broadcast() { return (m_volumes["MAP__MUSIC_VOLUME_CHANGE"], m_volumes["MAP__FX_VOLUME_CHANGE"]); }

    void StartPreferences()
    {
        foreach (string type in new[] { "MAP__MUSIC_VOLUME_CHANGE", "MAP__FX_VOLUME_CHANGE" })
            MessageDispatcher.AddListener(type, m => m_volumes[m.Type] = ((MessageDispatcherBasicTypes.FloatValue)m.Data).Value);
        // Listeners are added before the scene loads, so volumes broadcast during startup are
        // captured.
        EngineLoop.LoadScene("Title", () => new GameObject("PlayerPreferences").AddComponent<PlayerPreferencesManager>());
        EngineLoop.Frame();
    }

    [Fact]
    public void FirstStartStoresSettersStoreNextStartApplies()
    {
        // Nothing is stored yet, so the first start is expected to save the current audio levels,
        // the haptic flag and the device language, and to create the rate-app reminder key.
        MasterAudio.PlaylistMasterVolume = 0.4f;
        MasterAudio.MasterVolumeLevel = 0.7f;
        HapticFeedbackWrapper.HapticEnabled = true;
        Application.systemLanguage = SystemLanguage.Spanish;   // the device's, which the terms have
        StartPreferences();
        Assert.Equal(("Spanish", 0.4f, 0.7f), (PlayerPrefs.GetString("LANGUAGE"), PlayerPreferencesManager.GetMusicVolume(), PlayerPreferencesManager.GetFXVolume()));
        Assert.True(PlayerPreferencesManager.GetHapticsValue() && PlayerPrefs.HasKey(PlayerPreferencesManager.RATE_APP_REMINDER));

        PlayerPreferencesManager.SetLanguage("English");
        PlayerPreferencesManager.SetMusicVolume(0.2f);
        PlayerPreferencesManager.SetFXVolume(0.3f);
        PlayerPreferencesManager.SetHapticsValue(false);
        Assert.Equal((0.2f, 0.3f), Broadcast());

        // Reset keeps PlayerPrefs, but the live haptic flag and device language are set back to
        // other values. The asserts then show that the stored values were applied at startup
        // rather than left over from before.
        EngineLoop.Reset(DataPath);   // the next launch
        m_volumes.Clear();
        HapticFeedbackWrapper.HapticEnabled = true;
        Application.systemLanguage = SystemLanguage.Spanish;
        StartPreferences();
        Assert.Equal(("English", false), (LocalizationManager.CurrentLanguage, HapticFeedbackWrapper.HapticEnabled));
        Assert.Equal((0.2f, 0.3f), Broadcast());
    }

    static TMP_Dropdown Dropdown()
    {
        TMP_Dropdown dropdown = null;
        EngineLoop.LoadScene("Title", () =>
        {
            dropdown = LoadingScreenTests.Child<TMP_Dropdown>(new GameObject("Row"), "Dropdown");
            // captionText is assigned by hand so that Shown can read the selected entry's caption.
            dropdown.captionText = LoadingScreenTests.Child<TextMeshProUGUI>(dropdown.gameObject, "Label");
        });
        return dropdown;
    }

    /// <summary>
    /// Returns the options in order followed by the caption, so the last entry is the shown
    /// selection.
    /// </summary>
    static string[] Shown(TMP_Dropdown dropdown) { return dropdown.options.ConvertAll(o => o.text).Append(dropdown.captionText.text).ToArray(); }

    [Fact]
    public void LanguageDropdownFollowsTheLanguage()
    {
        TMP_Dropdown dropdown = Dropdown();
        SettingsOptions.InitialiseLanguageDropDown(dropdown);
        Assert.Equal(new[] { "English", "Spanish", "English" }, Shown(dropdown));

        // RefreshLanguageDropDown re-labels the existing options in the newly set language.
        PlayerPreferencesManager.SetLanguage("Spanish");
        SettingsOptions.RefreshLanguageDropDown(dropdown);
        Assert.Equal(new[] { "Inglés", "Español", "Inglés" }, Shown(dropdown));
    }

    [Fact]
    public void HapticsDropdownOnlyWhereSupported()
    {
        iOSHapticFeedback.DeviceSupportsHaptics = true;
        PlayerPreferencesManager.SetHapticsValue(false);
        TMP_Dropdown dropdown = Dropdown();
        SettingsOptions.RefreshHapticsDropDown(dropdown);
        // Visibility is toggled on the parent "Row" object, not on the dropdown itself.
        Assert.True(dropdown.transform.parent.gameObject.activeSelf);
        Assert.Equal(new[] { "Enabled", "Disabled", "Disabled" }, Shown(dropdown));

        iOSHapticFeedback.DeviceSupportsHaptics = false;
        SettingsOptions.RefreshHapticsDropDown(dropdown);
        Assert.False(dropdown.transform.parent.gameObject.activeSelf);
    }

    /// <summary>A button wired to a control, with a label when it has one.</summary>
    static T Pressable<T>(string method, string labelField = null) where T : MonoBehaviour
    {
        var button = new GameObject(typeof(T).Name).AddComponent<Button>();
        T control = button.gameObject.AddComponent<T>();
        // The target method is given as a string, so renaming the control's method breaks this
        // wiring without a compile error.
        button.onClick.AddPersistentListener(control, method);
        // Label later reads the first TextMeshProUGUI under the control, so the label child must
        // carry one.
        if (labelField != null) EngineLoop.SetField(control, labelField, LoadingScreenTests.Child<Localize>(button.gameObject, "Label", typeof(TextMeshProUGUI)));
        return control;
    }

    static string Label(Component control) { return control.GetComponentInChildren<TextMeshProUGUI>().text; }

    [Fact]
    public void ToggleWideButtonAndMoreGames()
    {
        SettingsBoolControl toggle = null;
        SettingsButtonWide wide = null;
        SettingsMoreGamesButton moreGames = null;
        EngineLoop.LoadScene("Title", () =>
        {
            toggle = Pressable<SettingsBoolControl>("OnButtonPressed", "m_label");
            EngineLoop.SetField(toggle, "m_enabled", LoadingScreenTests.Child<Image>(toggle.gameObject, "Checkmark"));
            wide = Pressable<SettingsButtonWide>("OnPressed", "m_buttonLocalization");
            moreGames = Pressable<SettingsMoreGamesButton>("OnTapped");
            EngineLoop.SetField(moreGames, "m_pcURL", "https://pc.example");
            EngineLoop.SetField(moreGames, "m_androidURL", "https://games.example");
        });
        GameObject checkmark = toggle.transform.Find("Checkmark").gameObject;

        var changes = new List<bool>();
        // Initialize translates the term into the label and sets the checkmark from the value. A
        // press flips the value, hides the checkmark and calls the callback once with the new
        // value.
        toggle.Initialize("New/ENABLED", true, control => changes.Add(control.CurrentValue));
        Assert.Equal(("Enabled", true), (Label(toggle), checkmark.activeSelf));
        toggle.GetComponent<Button>().Press();
        Assert.Equal((false, false), (checkmark.activeSelf, changes.Single()));

        int pressed = 0;
        wide.Initialize("LOADING_SCREEN_CONTINUE", () => pressed++);
        wide.GetComponent<Button>().Press();
        Assert.Equal(("Continue", 1), (Label(wide), pressed));

        moreGames.GetComponent<Button>().Press();
        // Only the Android address is expected in the log.
        Assert.Contains("[device] open URL https://games.example", Debug.Lines);
    }
}
