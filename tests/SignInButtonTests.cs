/*
 * Tests GooglePlaySignInButton in a title scene built by hand. The scene has one- and three-button
 * popups, a GameServicesConnectionManager, and a button whose private fields point at a caption
 * and a block overlay. One test denies the account permission first, then signs in through the
 * re-request popup. The other creates a cloud conflict by saving twice and restoring the older
 * snapshot, then checks the conflict popup's Cancel and keep-the-cloud choices. An achievement
 * save holding a troll-hit counter is the data whose count shows which copy won.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInButtonTests : EngineTest
{
    Button m_button;
    GameObject m_overlay;
    ConfigurablePopup m_popup;

    /// <summary>The title scene: its popups, the connection manager and the sign-in button with its overlay.</summary>
    void LoadTitle()
    {
        PlayerPrefs.SetInt("GAME_SEVICES_FIRST_RUN", 0);
        GameObject prefab = BootScene.PopupButtonPrefab();
        EngineLoop.LoadScene("Title", () =>
        {
            BootScene.MakePopup<ConfigurablePopupOneButton>("PopupOneButton", prefab);
            m_popup = BootScene.MakePopup<ConfigurablePopup>("Popup", prefab);
            new GameObject("GameServicesConnectionManager").AddComponent<Alvivik.GameServices.GameServicesConnectionManager>();
            m_overlay = new GameObject("BlockOverlay");
            var signIn = new GameObject("SignIn").AddComponent<GooglePlaySignInButton>();
            m_button = signIn.gameObject.AddComponent<Button>();
            m_button.onClick.AddPersistentListener(signIn, "ToggleSignInOut");
            EngineLoop.SetField(signIn, "m_button", m_button);
            EngineLoop.SetField(signIn, "m_buttonText", new GameObject("Caption").AddComponent<TextMeshProUGUI>());
            EngineLoop.SetField(signIn, "m_blockOverlay", m_overlay.AddComponent<InventoryBasePanel>());
            // The overlay starts inactive so the tests can watch the button turn it on and off.
            m_overlay.SetActive(false);
        });
        EngineLoop.Frame();
    }

    string Caption { get { return GameObject.Find("Caption").GetComponent<TextMeshProUGUI>().text; } }

    [Fact]
    public void PressingWithoutThePermissionAsksAgainThenSignsInBehindTheOverlay()
    {
        // The queued false answers this first request, so the permission starts out denied.
        PermissionsManager.PlayerAnswers.Enqueue(false);
        PermissionsManager.Instance.RequestPermissions(AN_Permission.GET_ACCOUNTS);
        EngineLoop.RunSeconds(1f);
        LoadTitle();
        Assert.Equal("Sign in", Caption);

        m_button.Press();
        // The button locks as soon as it is pressed and stays locked while the permission popup
        // and the sign-in are pending.
        Assert.False(m_button.interactable);
        EngineLoop.RunSeconds(0.5f);
        BootScene.Buttons(Object.FindObjectOfType<ConfigurablePopupOneButton>()).Single().Press();
        EngineLoop.RunSeconds(1.2f);
        Assert.True(m_overlay.activeSelf);
        Assert.False(m_button.interactable);

        // About one more second completes the sign-in: the overlay goes off, the caption flips and
        // the button is usable again.
        EngineLoop.RunSeconds(1f);
        Assert.False(m_overlay.activeSelf);
        Assert.Equal("Sign out", Caption);
        Assert.True(m_button.interactable);
    }

    static long TrollKills()
    {
        return (SaveDataManager.Load(SaveDataManager.DataListNames.Achievements) as AchievementsSaveData).Count(AchievementsLogic.AchievementTypes.HITTED_TROLL);
    }

    internal static void SaveTrollKill()
    {
        var saved = SaveDataManager.Load(SaveDataManager.DataListNames.Achievements) as AchievementsSaveData ?? new AchievementsSaveData();
        // Each call raises the counter once, so two calls leave a local count of 2.
        saved.Raise(AchievementsLogic.AchievementTypes.HITTED_TROLL);
        SaveDataManager.Save(SaveDataManager.DataListNames.Achievements, saved);
        // The 1.5 s wait lets the save reach the connected cloud under the snapshot key
        // "SaveData".
        EngineLoop.RunSeconds(1.5f);
    }

    [Fact]
    public void ACloudConflictClosesTheOverlayAndItsPopupCancelsOrKeepsTheCloud()
    {
        PermissionsManager.Instance.RequestPermissions(AN_Permission.GET_ACCOUNTS);
        GooglePlayConnection.Instance.Connect();
        EngineLoop.RunSeconds(1.5f);
        SaveTrollKill();
        string cloud = GooglePlaySavedGamesManager.Snapshots["SaveData"];
        SaveTrollKill();
        // Restoring the snapshot taken after one kill leaves the cloud at 1 and the device at 2;
        // this mismatch is the conflict.
        GooglePlaySavedGamesManager.Snapshots["SaveData"] = cloud;
        GooglePlayConnection.Instance.Disconnect();
        LoadTitle();

        m_button.Press();
        Assert.True(m_overlay.activeSelf);
        EngineLoop.RunSeconds(2.5f);
        Assert.False(m_overlay.activeSelf);
        Assert.Equal(new[] { "Keep this device's", "Keep the cloud's", "Cancel" }, BootScene.Buttons(m_popup).Select(BootScene.Caption));
        BootScene.Buttons(m_popup)[2].Press();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.Equal("Sign in", Caption);
        // Cancel disconnects and keeps the device copy with two kills. Choosing the cloud copy on
        // the next attempt brings the count down to 1.
        Assert.Equal(2, TrollKills());

        m_button.Press();
        EngineLoop.RunSeconds(2.5f);
        BootScene.Buttons(m_popup)[1].Press();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(1, TrollKills());
    }
}
