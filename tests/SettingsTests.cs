using System.Collections.Generic;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : EngineTest
{
    readonly Dictionary<string, float> m_volumes = new Dictionary<string, float>();

    void StartPreferences()
    {
        MessageDispatcher.AddListener("MAP__MUSIC_VOLUME_CHANGE", m => m_volumes[m.Type] = ((MessageDispatcherBasicTypes.FloatValue)m.Data).Value);
        MessageDispatcher.AddListener("MAP__FX_VOLUME_CHANGE", m => m_volumes[m.Type] = ((MessageDispatcherBasicTypes.FloatValue)m.Data).Value);
        EngineLoop.LoadScene("Title", () => new GameObject("PlayerPreferences").AddComponent<PlayerPreferencesManager>());
        EngineLoop.Frame();
    }

    [Fact]
    public void FirstStartStoresTheCurrentSettings()
    {
        MasterAudio.PlaylistMasterVolume = 0.4f;
        MasterAudio.MasterVolumeLevel = 0.7f;
        HapticFeedbackWrapper.HapticEnabled = true;
        StartPreferences();

        Assert.Equal("English", PlayerPrefs.GetString(PlayerPreferencesManager.LANGUAGE_KEY));
        Assert.Equal(0.4f, PlayerPreferencesManager.GetMusicVolume());
        Assert.Equal(0.7f, PlayerPreferencesManager.GetFXVolume());
        Assert.Equal(0.4f, m_volumes["MAP__MUSIC_VOLUME_CHANGE"]);
        Assert.Equal(0.7f, m_volumes["MAP__FX_VOLUME_CHANGE"]);
        Assert.True(PlayerPreferencesManager.GetHapticsValue());
        Assert.True(PlayerPrefs.HasKey(PlayerPreferencesManager.RATE_APP_REMINDER));
        Assert.Equal(0, PlayerPreferencesManager.GetRateAppReminder());
    }

    [Fact]
    public void StoredSettingsAreAppliedOnStart()
    {
        PlayerPrefs.SetString(PlayerPreferencesManager.LANGUAGE_KEY, "Spanish");
        PlayerPrefs.SetFloat(PlayerPreferencesManager.MUSIC_VOLUME_KEY, 0.2f);
        PlayerPrefs.SetFloat(PlayerPreferencesManager.FX_VOLUME_KEY, 0.3f);
        PlayerPrefs.SetInt(PlayerPreferencesManager.HAPTICS_KEY, 0);
        PlayerPrefs.SetInt(PlayerPreferencesManager.RATE_APP_REMINDER, 2);
        HapticFeedbackWrapper.HapticEnabled = true;
        StartPreferences();

        Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
        Assert.Equal(0.2f, m_volumes["MAP__MUSIC_VOLUME_CHANGE"]);
        Assert.Equal(0.3f, m_volumes["MAP__FX_VOLUME_CHANGE"]);
        Assert.False(HapticFeedbackWrapper.HapticEnabled);
        Assert.Equal(2, PlayerPreferencesManager.GetRateAppReminder());
    }

    static TMP_Dropdown Dropdown()
    {
        TMP_Dropdown dropdown = null;
        EngineLoop.LoadScene("Title", () =>
        {
            var row = new GameObject("Row");
            var go = LoadingScreenTests.Child(row, "Dropdown", typeof(TMP_Dropdown));
            dropdown = go.GetComponent<TMP_Dropdown>();
            dropdown.captionText = LoadingScreenTests.Child(go, "Label", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        });
        return dropdown;
    }

    [Fact]
    public void LanguageDropdownListsTheLanguagesAndFollowsALanguageChange()
    {
        TMP_Dropdown dropdown = Dropdown();
        SettingsOptions.InitialiseLanguageDropDown(dropdown);
        Assert.Equal(new[] { "English", "Spanish" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal(0, dropdown.value);
        Assert.Equal("English", dropdown.captionText.text);

        PlayerPreferencesManager.SetLanguage("Spanish");
        SettingsOptions.RefreshLanguageDropDown(dropdown);
        Assert.Equal(new[] { "Inglés", "Español" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal("Inglés", dropdown.captionText.text);
        Assert.Equal("Spanish", PlayerPrefs.GetString(PlayerPreferencesManager.LANGUAGE_KEY));
    }

    [Fact]
    public void HapticsDropdownShowsTheStoredChoiceWhereSupported()
    {
        iOSHapticFeedback.DeviceSupportsHaptics = true;
        PlayerPreferencesManager.SetHapticsValue(false);
        TMP_Dropdown dropdown = Dropdown();
        SettingsOptions.RefreshHapticsDropDown(dropdown);
        Assert.True(dropdown.transform.parent.gameObject.activeSelf);
        Assert.Equal(new[] { "Enabled", "Disabled" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal("Disabled", dropdown.captionText.text);
        Assert.False(HapticFeedbackWrapper.HapticEnabled);
    }

    [Fact]
    public void HapticsRowIsHiddenWithoutDeviceSupport()
    {
        TMP_Dropdown dropdown = Dropdown();
        SettingsOptions.RefreshHapticsDropDown(dropdown);
        Assert.False(dropdown.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ToggleWideButtonAndMoreGamesRespondToPresses()
    {
        SettingsBoolControl toggle = null;
        SettingsButtonWide wide = null;
        SettingsMoreGamesButton moreGames = null;
        GameObject checkmark = null;
        EngineLoop.LoadScene("Title", () =>
        {
            var toggleObject = new GameObject("HapticsToggle", typeof(Button));
            toggle = toggleObject.AddComponent<SettingsBoolControl>();
            toggleObject.GetComponent<Button>().onClick.AddPersistentListener(toggle, "OnButtonPressed");
            EngineLoop.SetField(toggle, "m_label", LoadingScreenTests.Child(toggleObject, "Label", typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<Localize>());
            checkmark = LoadingScreenTests.Child(toggleObject, "Checkmark", typeof(Image));
            EngineLoop.SetField(toggle, "m_enabled", checkmark.GetComponent<Image>());

            var wideObject = new GameObject("CreditsButton", typeof(Button));
            wide = wideObject.AddComponent<SettingsButtonWide>();
            wideObject.GetComponent<Button>().onClick.AddPersistentListener(wide, "OnPressed");
            EngineLoop.SetField(wide, "m_buttonLocalization", LoadingScreenTests.Child(wideObject, "Label", typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<Localize>());

            var moreObject = new GameObject("MoreGames", typeof(Button));
            moreGames = moreObject.AddComponent<SettingsMoreGamesButton>();
            moreObject.GetComponent<Button>().onClick.AddPersistentListener(moreGames, "OnTapped");
            EngineLoop.SetField(moreGames, "m_pcURL", "https://example.com/games");
        });

        var changes = new List<bool>();
        toggle.Initialize("New/ENABLED", true, control => changes.Add(control.CurrentValue));
        Assert.Equal("Enabled", toggle.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(checkmark.activeSelf);
        toggle.GetComponent<Button>().Press();
        Assert.False(checkmark.activeSelf);
        Assert.Equal(new[] { false }, changes);

        int pressed = 0;
        wide.Initialize("LOADING_SCREEN_CONTINUE", () => pressed++);
        Assert.Equal("Continue", wide.GetComponentInChildren<TextMeshProUGUI>().text);
        wide.GetComponent<Button>().Press();
        Assert.Equal(1, pressed);

        moreGames.GetComponent<Button>().Press();
        Assert.Contains("[device] open URL https://example.com/games", Debug.Lines);
    }
}
