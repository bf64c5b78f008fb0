using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using SA.Android.GMS.Games;
using SA.IOS.GameKit;
using UnityEngine;
using Xunit;

public class GameServicesTests : EngineTest
{
    readonly List<string> m_events = new List<string>();

    T Service<T>(LeaderboardBase[] boards = null) where T : IGameServices, new()
    {
        var service = new T();
        service.Initialise(boards ?? new LeaderboardBase[0], new Achievement[0],
            () => m_events.Add("in"), () => m_events.Add("failed"), () => m_events.Add("out"));
        return service;
    }

    [Fact]
    public void GooglePlaySignsInToShowAchievementsThenSubmitsScoresStepsAndResets()
    {
        GooglePlayManager.ServiceAchievements["steps"] = new GPAchievement("steps", 10);
        var service = Service<GameServices_GooglePlay>();
        service.ShowAchievements();
        EngineLoop.RunSeconds(2f);
        Assert.Equal(new[] { "in" }, m_events);
        Assert.Contains("[Google Play] achievements screen", Debug.Lines);

        service.SubmitScore(12.346f, "time");
        service.SubmitAchievement("once", 1, 1);
        service.SubmitAchievement("steps", 7, 10);
        service.SubmitAchievement("steps", 4, 10);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(1235, GooglePlayManager.ServiceScores["time"]);
        Assert.Equal(GPAchievementState.UNLOCKED, GooglePlayManager.ServiceAchievements["once"].State);
        Assert.Equal(7, GooglePlayManager.ServiceAchievements["steps"].CurrentSteps);

        service.ResetAchievements();
        service.SignOut();
        Assert.Equal(0, GooglePlayManager.ServiceAchievements["steps"].CurrentSteps);
        Assert.Equal(new[] { "in", "out" }, m_events);
    }

    [Fact]
    public void GameCenterReportsWholeScoresAndProgressInPercent()
    {
        GameCenter.PlayerSignsIn = false;
        var service = Service<GameServices_iOS>();
        service.SignIn();
        EngineLoop.RunSeconds(1f);
        GameCenter.PlayerSignsIn = true;
        service.SignIn();
        EngineLoop.RunSeconds(1f);
        service.ShowAllLeaderboards();
        Assert.Equal(new[] { "failed", "in" }, m_events);
        Assert.Contains("[Game Center] leaderboards screen", Debug.Lines);

        service.SubmitScore(12.9f, "time");
        service.SubmitAchievement("journey", 3, 4);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(12, GameCenter.Scores["time"]);
        Assert.Equal(75.0, GameCenter.Progress["journey"]);
    }

    [Fact]
    public void EditorDummySignsInOnceAndOut()
    {
        var service = Service<GameServices_EditorDummy>();
        service.SignIn();
        service.SignIn();
        service.SignOut();
        Assert.Equal(new[] { "in", "failed", "out" }, m_events);
        Assert.False(service.SignedIn);
    }

    [Fact]
    public void SignedOutSubmissionsAreDropped()
    {
        foreach (IGameServices service in new IGameServices[] { Service<GameServices_GooglePlay>(), Service<GameServices_iOS>() })
        {
            service.SubmitScore(5, "kills");
            service.SubmitAchievement("once", 1, 1);
        }
        EngineLoop.RunSeconds(1f);
        Assert.Empty(GooglePlayManager.ServiceScores);
        Assert.Empty(GooglePlayManager.ServiceAchievements);
        Assert.Empty(GameCenter.Scores);
        Assert.Empty(GameCenter.Progress);
    }

    [Fact]
    public void LeaderboardSubmitsTheGameScoreTakesTheServicesAndResubmitsOnChange()
    {
        float best = 12.5f;
        Action<float, float> changed = null;
        GooglePlayManager.ServiceScores["time"] = 2000;
        var service = new GameServices_GooglePlay();
        var board = new Leaderboard<float>("time", () => best, score => best = Math.Max(best, score), service.SubmitScore, handler => changed = handler);
        service.Initialise(new LeaderboardBase[] { board }, new Achievement[0], () => { }, () => { }, () => { });
        service.SignIn();
        EngineLoop.RunSeconds(2f);
        Assert.Equal(20f, best);

        best = 25f;
        changed(20f, 25f);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(2500, GooglePlayManager.ServiceScores["time"]);
    }

    public static string[] Unlocked()
    {
        return GooglePlayManager.ServiceAchievements.Values.Where(a => a.State == GPAchievementState.UNLOCKED).Select(a => a.Id).OrderBy(id => id).ToArray();
    }

    int m_ready;

    /// <summary>The title scene's game services and show-achievements button, two seconds on.</summary>
    GameServicesController LoadController(out ShowAchievements button)
    {
        MessageDispatcher.AddListener(AchievementMessages.GAME_SERVICES_READY, m => m_ready++);
        GameServicesController controller = null;
        ShowAchievements show = null;
        EngineLoop.LoadScene("Title", () =>
        {
            controller = new GameObject("GameServices").AddComponent<GameServicesController>();
            show = new GameObject("ShowAchievements").AddComponent<ShowAchievements>();
            EngineLoop.SetField(show, "m_GooglePlayVersion", new GameObject("GooglePlay"));
            EngineLoop.SetField(show, "m_iOSVersion", new GameObject("iOS"));
        });
        EngineLoop.RunSeconds(2f);
        button = show;
        return controller;
    }

    [Fact]
    public void ControllerSignsInOnFirstRunSendsReadyAndItsAchievementsCheckOnTheirMessage()
    {
        var saved = new AchievementsSaveData();
        saved.Raise(AchievementsLogic.AchievementTypes.HITTED_TROLL);
        SaveDataManager.Save(SaveDataManager.DataListNames.Achievements, saved);
        GameServicesController controller = LoadController(out ShowAchievements button);
        Assert.True(controller.SignedIn);
        Assert.Equal(1, m_ready);
        Assert.Equal(new[] { "achievement_troll_slayer" }, Unlocked());

        MessageDispatcher.SendMessage(null, AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT,
            new MessageDispatcherBasicTypes.IntValue((int)AchievementsLogic.AchievementTypes.HITTED_UNGOR), 0f);
        Assert.Equal(new[] { "achievement_beastman_killer", "achievement_troll_slayer" }, Unlocked());

        button.OnTap();
        Assert.Contains("[Google Play] achievements screen", Debug.Lines);
        controller.SignOut();
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_CENTER_AUTH", 1));
    }

    [Fact]
    public void ControllerDoesNotSignInOnAChineseSystemButIsReady()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        GameServicesController controller = LoadController(out ShowAchievements button);
        Assert.False(controller.SignedIn);
        Assert.Equal(1, m_ready);
    }
}
