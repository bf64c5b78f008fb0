using System.Collections.Generic;
using com.ootii.Messages;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingScreenTests : EngineTest
{
    LoadingScreen m_screen;
    CanvasGroup m_fade, m_content;
    RawImage m_image;
    TextMeshProUGUI m_title, m_subTitle, m_description;
    LoadingSpinner m_spinner;
    Button m_continue;
    Texture2D m_failTexture;
    LoadingScreenDataScriptable m_default;

    /// <summary>The loading screen's objects, with its fields set as the scene sets them.</summary>
    void LoadScene()
    {
        m_failTexture = Resources.Load<Texture2D>(QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE);
        m_default = Resources.Load<LoadingScreenDataScriptable>(LoadingScreenPaths.RESOURCES_PATH + "LS_Generic_0000");
        EngineLoop.LoadScene("Map", () =>
        {
            var root = new GameObject("LoadingScreen", typeof(CanvasGroup));
            m_fade = root.GetComponent<CanvasGroup>();
            m_screen = root.AddComponent<LoadingScreen>();
            var content = Child(root, "Content", typeof(CanvasGroup));
            m_content = content.GetComponent<CanvasGroup>();
            m_title = Child(content, "Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            m_subTitle = Child(content, "SubTitle", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            m_description = Child(content, "Description", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            m_image = Child(root, "QuestImage", typeof(RawImage)).GetComponent<RawImage>();
            m_spinner = Child(root, "Spinner", typeof(Image), typeof(LoadingSpinner)).GetComponent<LoadingSpinner>();

            var buttonObject = Child(root, "ContinueButton", typeof(CanvasGroup), typeof(Button));
            buttonObject.SetActive(false);
            var sidePanelButton = buttonObject.AddComponent<SidePanelButton>();
            m_continue = buttonObject.GetComponent<Button>();
            m_continue.onClick.AddPersistentListener(sidePanelButton, "OnPressed");
            EngineLoop.SetField(sidePanelButton, "m_button", m_continue);
            EngineLoop.SetField(sidePanelButton, "m_caption", Child(buttonObject, "Caption", typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<Localize>());

            EngineLoop.SetField(m_screen, "m_fadeGroup", m_fade);
            EngineLoop.SetField(m_screen, "m_contentGroup", m_content);
            EngineLoop.SetField(m_screen, "m_questImage", m_image);
            EngineLoop.SetField(m_screen, "m_title", m_title);
            EngineLoop.SetField(m_screen, "m_subTitle", m_subTitle);
            EngineLoop.SetField(m_screen, "m_description", m_description);
            EngineLoop.SetField(m_screen, "m_button", sidePanelButton);
            EngineLoop.SetField(m_screen, "m_loadingSpinner", m_spinner);
            EngineLoop.SetField(m_screen, "m_defaultLoadingScreen", m_default);

            var names = new GameObject("ReplazableNames").AddComponent<ReplazableNames>();
            EngineLoop.SetField(names, "m_names", new List<ReplazableNames.ReplazableName>
            {
                new ReplazableNames.ReplazableName { m_placeholder = "warband", m_name = "Iron Company" }
            });
        });
    }

    internal static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static QuestData Quest()
    {
        var quest = new QuestData();
        var ui = quest.DataUI;
        EngineLoop.SetField(ui, "m_title", "LS_Generic_0000_TITLE");
        EngineLoop.SetField(ui, "m_subTitle", "LS_Generic_0000_SUBTITLE");
        EngineLoop.SetField(ui, "m_enterDungeon", "LS_Generic_0000_DESCRIPTION");
        EngineLoop.SetField(ui, "m_exitDungeonSuccess", "Online/RATE_POPUP_TITLE");
        EngineLoop.SetField(ui, "m_exitDungeonFail", "Online/RATE_POPUP_LATER");
        EngineLoop.SetField(ui, "m_enterDungeonTex", Resources.Load<Texture2D>("UI/LoadingScreen/LS_Generic_0000_Image"));
        EngineLoop.SetField(ui, "m_exitDungeonFailTex", Resources.Load<Texture2D>(QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE));
        return quest;
    }

    [Fact]
    public void ShowFadesInWithTheConfigThenTheContinueButtonSendsItsMessageAndHideFadesOut()
    {
        LoadScene();
        var config = new LoadingScreenConfig("LS_Generic_0000_TITLE", "LS_Generic_0000_SUBTITLE", "LS_Generic_0000_DESCRIPTION", m_failTexture);
        bool opaque = false;
        m_screen.Show(config, () => opaque = true);

        Assert.True(m_screen.gameObject.activeSelf);
        EngineLoop.RunSeconds(1f);
        Assert.False(opaque);
        EngineLoop.RunSeconds(1.1f);
        Assert.True(opaque);
        Assert.Equal(1f, m_fade.alpha);
        Assert.Equal("On the Road", m_title.text);
        Assert.Equal("Gather your Iron Company", m_subTitle.text);
        Assert.StartsWith("Sharpen your blades", m_description.text);
        Assert.Same(m_failTexture, m_image.texture);
        Assert.True(m_spinner.gameObject.activeInHierarchy);

        string sent = null;
        MessageDispatcher.AddListener("LOADING_DONE", m => sent = m.Type);
        m_screen.ShowContinueButton("LOADING_DONE");
        EngineLoop.RunSeconds(2.5f);
        Assert.False(m_spinner.gameObject.activeSelf);
        Assert.True(m_continue.gameObject.activeInHierarchy);
        Assert.Equal("Continue", m_continue.GetComponentInChildren<TextMeshProUGUI>().text);
        m_continue.Press();
        Assert.Equal("LOADING_DONE", sent);

        m_screen.Hide();
        Assert.False(m_continue.interactable);
        EngineLoop.RunSeconds(2.1f);
        Assert.False(m_screen.gameObject.activeSelf);
    }

    [Fact]
    public void ShowWithoutConfigUsesTheDefaultAssetAndImageOnlyHidesTheTextUntilRefreshed()
    {
        LoadScene();
        bool done = false;
        m_screen.Show(() => done = true);
        EngineLoop.RunSeconds(2.1f);
        Assert.True(done);
        Assert.Equal("On the Road", m_title.text);
        Assert.Equal("Gather your warband", m_subTitle.text);
        Assert.Same(m_default.Data.Image, m_image.texture);

        m_screen.Hide();
        EngineLoop.RunSeconds(2.1f);
        m_screen.ShowImageOnly(() => { });
        Assert.Equal(0f, m_content.alpha);
        EngineLoop.RunSeconds(2.1f);
        Assert.Equal(1f, m_fade.alpha);

        bool refreshed = false;
        m_screen.RefreshText(new LoadingScreenConfig("Online/RATE_POPUP_TITLE", "", "", m_failTexture), () => refreshed = true);
        EngineLoop.RunSeconds(2.1f);
        Assert.True(refreshed);
        Assert.Equal(1f, m_content.alpha);
        Assert.Equal("Enjoying the game?", m_title.text);
        Assert.Same(m_default.Data.Image, m_image.texture);
    }

    [Fact]
    public void AConfigWithoutATextureShowsTheDefaultImage()
    {
        LoadScene();
        m_screen.Show(new LoadingScreenConfig("LS_Generic_0000_TITLE", "", ""), () => { });
        Assert.Same(m_default.Data.Image, m_image.texture);
    }

    [Fact]
    public void QuestConfigsTranslateWithNameReplacementsAndRefreshAfterALanguageChange()
    {
        LoadScene();
        List<LoadingScreenConfig> configs = LoadingScreenConfigCreator.Create(Quest(), MapDungeonQuest.eDungeonType.Region);

        Assert.Equal(3, configs.Count);
        LoadingScreenConfig enter = configs[(int)LoadingScreen.LoadingScreenType.Enter];
        Assert.Equal("On the Road", enter.Title);
        Assert.Equal("", enter.SubTitle);
        Assert.StartsWith("Sharpen your blades", enter.Description);
        Assert.Same(m_default.Data.Image, enter.Texture);
        Assert.Null(configs[(int)LoadingScreen.LoadingScreenType.ExitSuccess].Texture);
        Assert.Equal("Later", configs[(int)LoadingScreen.LoadingScreenType.ExitFail].Description);
        Assert.Same(m_failTexture, configs[(int)LoadingScreen.LoadingScreenType.ExitFail].Texture);

        LoadingScreenConfig sub = LoadingScreenConfigCreator.Create(Quest(), MapDungeonQuest.eDungeonType.SUB, LoadingScreen.LoadingScreenType.ExitSuccess);
        Assert.Equal("Gather your Iron Company", sub.Title);
        Assert.Equal("On the Road", sub.SubTitle);
        Assert.Equal("Enjoying the game?", sub.Description);

        PlayerPreferencesManager.SetLanguage("Spanish");
        Assert.Equal("Gather your Iron Company", sub.Title);
        sub.RefreshTranslations();
        Assert.Equal("Reúne a tu banda", sub.Title);
        Assert.Equal("En el camino", sub.SubTitle);
        Assert.Equal("¿Te gusta el juego?", sub.Description);
    }

    [Fact]
    public void TravelCombatAndArenaConfigsUseTheFallbackTexture()
    {
        LoadScene();
        var combat = new TravelEventCombat();
        EngineLoop.SetField(combat, "m_title", "Online/RATE_POPUP_TITLE");
        EngineLoop.SetField(combat, "m_enterLoadScreenText", "LS_Generic_0000_DESCRIPTION");
        EngineLoop.SetField(combat, "m_exitSuccessLoadScreenText", "Online/RATE_POPUP_RATE");
        EngineLoop.SetField(combat, "m_exitFailLoadScreenText", "Online/RATE_POPUP_LATER");
        List<LoadingScreenConfig> configs = LoadingScreenConfigCreator.Create(combat);
        Assert.Equal(new[] { "Enjoying the game?", "Enjoying the game?", "Enjoying the game?" }, configs.ConvertAll(c => c.Title));
        Assert.Equal("Rate now", configs[1].Description);
        Assert.Equal("Later", configs[2].Description);
        Assert.All(configs, c => Assert.Same(m_failTexture, c.Texture));

        var arena = new ArenaData(new ArenaDungeonInitialiser("DungeonSet02", new List<WQWaveEnemySet>(), new List<Reward>()));
        configs = LoadingScreenConfigCreator.Create(arena.ArenaInitialiser);
        Assert.Equal(3, configs.Count);
        Assert.All(configs, c => Assert.Equal("Gather your Iron Company", c.SubTitle));
        Assert.All(configs, c => Assert.Same(m_failTexture, c.Texture));
    }
}
