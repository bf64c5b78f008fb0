/*
 * Builds a loading screen by hand inside a Map scene load and wires each private field of the
 * screen, its continue button and a placeholder-name table by reflection. Tests then call Show,
 * ShowImageOnly, RefreshText, ShowContinueButton or Hide, advance simulated time and check fade
 * alphas, texts and the shown texture. The table maps "warband" to "Iron Company": config texts
 * come out with the replaced name, while the default-asset path in the second test keeps the raw
 * word. The last test builds configs from quest, travel-combat and arena data and switches
 * language to check that texts are translated again.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingScreenTests : EngineTest
{
    /// <summary>
    /// Handles to the screen and its parts, kept so each test can read alpha, text and texture
    /// after every time step.
    /// </summary>
    LoadingScreen m_screen;
    CanvasGroup m_fade, m_content;
    RawImage m_image;
    TextMeshProUGUI m_title, m_subTitle;
    LoadingSpinner m_spinner;
    Button m_continue;
    /// <summary>
    /// A texture unlike the default asset's image, so assertions can tell whether a config's
    /// texture or the default one reached the screen.
    /// </summary>
    Texture2D m_failTexture;
    LoadingScreenDataScriptable m_default;

    /// <summary>The loading screen's objects, with its fields set as the scene sets them.</summary>
    public LoadingScreenTests()
    {
        m_failTexture = Resources.Load<Texture2D>(QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE);
        m_default = Resources.Load<LoadingScreenDataScriptable>(LoadingScreenPaths.RESOURCES_PATH + "LS_Generic_0000");
        // Everything is made in the load callback so the objects belong to the loaded Map scene
        // when a test starts.
        EngineLoop.LoadScene("Map", () =>
        {
            m_fade = new GameObject("LoadingScreen").AddComponent<CanvasGroup>();
            GameObject root = m_fade.gameObject;
            m_screen = root.AddComponent<LoadingScreen>();
            m_content = Child<CanvasGroup>(root, "Content");
            GameObject content = m_content.gameObject;
            m_title = Child<TextMeshProUGUI>(content, "Title");
            m_subTitle = Child<TextMeshProUGUI>(content, "SubTitle");
            m_image = Child<RawImage>(root, "QuestImage");
            m_spinner = Child<LoadingSpinner>(root, "Spinner", typeof(Image));
            m_continue = Child<Button>(root, "ContinueButton", typeof(CanvasGroup));
            GameObject button = m_continue.gameObject;
            // The button starts inactive; the first test expects ShowContinueButton to bring it in
            // with its caption.
            button.SetActive(false);
            var sidePanelButton = button.AddComponent<SidePanelButton>();
            // A persistent listener routes Press through SidePanelButton.OnPressed, so a press
            // follows the same path as a click in the scene.
            m_continue.onClick.AddPersistentListener(sidePanelButton, "OnPressed");
            // The caption is a Localize child with its own text; the first test reads the
            // translated "Continue" from it.
            Set(sidePanelButton, ("m_button", m_continue), ("m_caption", Child<Localize>(button, "Caption", typeof(TextMeshProUGUI))));

            // Each tuple pairs a private field name of LoadingScreen with its value; the default
            // asset supplies the texts and image when Show gets no config.
            Set(m_screen, ("m_fadeGroup", m_fade), ("m_contentGroup", m_content), ("m_questImage", m_image), ("m_title", m_title),
                ("m_subTitle", m_subTitle), ("m_description", Child<TextMeshProUGUI>(content, "Description")), ("m_button", sidePanelButton),
                ("m_loadingSpinner", m_spinner), ("m_defaultLoadingScreen", m_default));

            Set(new GameObject("ReplazableNames").AddComponent<ReplazableNames>(), ("m_names", new List<ReplazableNames.ReplazableName>
                { new ReplazableNames.ReplazableName { m_placeholder = "warband", m_name = "Iron Company" } }));
        });
    }

    /// <summary>A child with the components given and a T, which it returns.</summary>
    internal static T Child<T>(GameObject parent, string name, params System.Type[] others) where T : Component
    {
        // The extra component types go to the GameObject constructor, so they exist before T is
        // added last and returned.
        var go = new GameObject(name, others);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    internal static void Set(object target, params (string, object)[] fields)
    {
        // Pairs are applied in order, so a later pair for the same field overwrites an earlier
        // one.
        foreach (var field in fields) EngineLoop.SetField(target, field.Item1, field.Item2);
    }

    [Fact]
    public void ShowFadesInContinueSendsItsMessageHideFadesOut()
    {
        var config = new LoadingScreenConfig("LS_Generic_0000_TITLE", "LS_Generic_0000_SUBTITLE", "LS_Generic_0000_DESCRIPTION", m_failTexture);
        bool opaque = false;
        // The fade-in takes about two seconds: at 1 s the callback hasn't run, and by 2.1 s the
        // fade group is opaque and the spinner shown.
        m_screen.Show(config, () => opaque = true);
        EngineLoop.RunSeconds(1f);
        Assert.False(opaque);
        EngineLoop.RunSeconds(1.1f);
        Assert.True(opaque && m_fade.alpha == 1f && m_spinner.gameObject.activeInHierarchy);
        Assert.Equal(("On the Road", "Gather your Iron Company"), (m_title.text, m_subTitle.text));
        Assert.Same(m_failTexture, m_image.texture);

        string sent = null;
        // The listener records the type of the message the button sends; ShowContinueButton is
        // given that type.
        MessageDispatcher.AddListener("LOADING_DONE", m => sent = m.Type);
        m_screen.ShowContinueButton("LOADING_DONE");
        // After 2.5 s the spinner is inactive and the button shows its translated caption.
        EngineLoop.RunSeconds(2.5f);
        Assert.Equal((false, "Continue"), (m_spinner.gameObject.activeSelf, m_continue.GetComponentInChildren<TextMeshProUGUI>().text));
        m_continue.Press();
        Assert.Equal("LOADING_DONE", sent);

        // Hide makes the button non-interactable at once and deactivates the screen after roughly
        // two seconds of fade-out.
        m_screen.Hide();
        Assert.False(m_continue.interactable);
        EngineLoop.RunSeconds(2.1f);
        Assert.False(m_screen.gameObject.activeSelf);
    }

    [Fact]
    public void DefaultAssetTextsAndImageOnlyUntilRefreshed()
    {
        bool done = false;
        // With no config the default asset's texts and image are shown.
        m_screen.Show(() => done = true);
        EngineLoop.RunSeconds(2.1f);
        Assert.Equal((true, "On the Road", "Gather your warband"), (done, m_title.text, m_subTitle.text));
        Assert.Same(m_default.Data.Image, m_image.texture);

        // ShowImageOnly drops the content group's alpha to 0 at once, leaving only the image.
        m_screen.ShowImageOnly(() => { });
        Assert.Equal(0f, m_content.alpha);

        bool refreshed = false;
        // RefreshText fades the content back in with the new title but keeps the current image,
        // though this config carries the fail texture.
        m_screen.RefreshText(new LoadingScreenConfig("Online/RATE_POPUP_TITLE", "", "", m_failTexture), () => refreshed = true);
        EngineLoop.RunSeconds(2.1f);
        Assert.Equal((true, 1f, "Enjoying the game?"), (refreshed, m_content.alpha, m_title.text));
        Assert.Same(m_default.Data.Image, m_image.texture);

        // Shown again while an image-only screen fades out: the screen stays, with its texts.
        m_screen.ShowImageOnly(() => { });
        m_screen.Hide();
        // One second into the fade-out, Show interrupts it.
        EngineLoop.RunSeconds(1f);
        m_screen.Show(() => { });
        EngineLoop.RunSeconds(2.1f);
        Assert.Equal((true, 1f, 1f), (m_screen.gameObject.activeSelf, m_fade.alpha, m_content.alpha));
    }

    [Fact]
    public void AConfigWithoutATextureShowsTheDefaultImage()
    {
        // A config built without a texture falls back to the default asset's image.
        m_screen.Show(new LoadingScreenConfig("LS_Generic_0000_TITLE", "", ""), () => { });
        Assert.Same(m_default.Data.Image, m_image.texture);
    }

    [Fact]
    public void QuestTravelCombatAndArenaConfigs()
    {
        var quest = new QuestData();
        Set(quest.DataUI, ("m_title", "LS_Generic_0000_TITLE"), ("m_subTitle", "LS_Generic_0000_SUBTITLE"), ("m_enterDungeon", "Online/RATE_POPUP_RATE"),
            ("m_exitDungeonSuccess", "Online/RATE_POPUP_LATER"), ("m_exitDungeonFailTex", m_failTexture));
        // A Region quest gives three configs: descriptions come from m_enterDungeon, then
        // m_exitDungeonSuccess, then an empty one, and only the third carries
        // m_exitDungeonFailTex.
        List<LoadingScreenConfig> configs = LoadingScreenConfigCreator.Create(quest, MapDungeonQuest.eDungeonType.Region);
        Assert.Equal(new[] { "Rate now", "Later", "" }, configs.ConvertAll(c => c.Description));
        Assert.Equal(new Texture[] { null, null, m_failTexture }, configs.ConvertAll(c => c.Texture));

        // For a SUB dungeon title and subtitle swap: m_title's key, shown as "On the Road" in the
        // first test, lands in SubTitle here.
        LoadingScreenConfig sub = LoadingScreenConfigCreator.Create(quest, MapDungeonQuest.eDungeonType.SUB, LoadingScreen.LoadingScreenType.Enter);
        Assert.Equal(("Gather your Iron Company", "On the Road"), (sub.Title, sub.SubTitle));
        PlayerPreferencesManager.SetLanguage("Spanish");
        // RefreshTranslations resolves the stored keys again in the new language, and the swap and
        // description survive.
        sub.RefreshTranslations();
        Assert.Equal(("Reúne a tu banda", "En el camino", "Valorar ahora"), (sub.Title, sub.SubTitle, sub.Description));

        var combat = new TravelEventCombat();
        Set(combat, ("m_title", "Online/RATE_POPUP_TITLE"), ("m_exitFailLoadScreenText", "Online/RATE_POPUP_NORATE"));
        // configs[0] takes its title from m_title and configs[2] its description from
        // m_exitFailLoadScreenText; every combat config uses the fail texture.
        configs = LoadingScreenConfigCreator.Create(combat);
        Assert.Equal(("¿Te gusta el juego?", "No, gracias"), (configs[0].Title, configs[2].Description));
        Assert.All(configs, c => Assert.Same(m_failTexture, c.Texture));

        var arena = new ArenaData(new ArenaDungeonInitialiser("DungeonSet02", new List<WQWaveEnemySet>(), new List<Reward>()));
        // Each arena config shows the Spanish "On the Road" title, as the language is still
        // Spanish, with the fail texture.
        configs = LoadingScreenConfigCreator.Create(arena.ArenaInitialiser);
        Assert.All(configs, c => Assert.Equal(("En el camino", m_failTexture), (c.Title, c.Texture)));
    }
}
