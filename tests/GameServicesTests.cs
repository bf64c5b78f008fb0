/*
 * Checks the IGameServices implementations for Google Play, Game Center and the editor dummy, the
 * Leaderboard sync between game and service scores, and the GameServicesController wiring.
 * Service<T> initialises a service with no leaderboards or achievements and records its sign-in,
 * failure and sign-out callbacks in m_events as "in", "failed" and "out". Achievements and Scores
 * are the Google Play manager's service-side records, and GameCenter.Scores and Progress are Game
 * Center's. Calls complete asynchronously, so each test runs engine seconds before asserting.
 */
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
    static Dictionary<string, GPAchievement> Achievements { get { return GooglePlayManager.ServiceAchievements; } }
    static Dictionary<string, long> Scores { get { return GooglePlayManager.ServiceScores; } }

    T Service<T>() where T : IGameServices, new()
    {
        var service = new T();
        service.Initialise(new LeaderboardBase[0], new Achievement[0],
            () => m_events.Add("in"), () => m_events.Add("failed"), () => m_events.Add("out"));
        return service;
    }

    [Fact]
    public void GooglePlaySignsInToShowAchievementsThenSubmitsScoresStepsAndResets()
    {
        // Registers a ten-step incremental achievement on the service side before the game reports
        // any steps.
        Achievements["steps"] = new GPAchievement("steps", 10);
        var service = Service<GameServices_GooglePlay>();
        // Showing achievements while signed out signs in first, then opens the screen.
        service.ShowAchievements();
        EngineLoop.RunSeconds(2f);
        Assert.Equal(new[] { "in" }, m_events);
        Assert.Contains("[Google Play] achievements screen", Debug.Lines);

        service.SubmitScore(12.346f, "time");
        service.SubmitAchievement("once", 1, 1);
        service.SubmitAchievement("steps", 7, 10);
        service.SubmitAchievement("steps", 4, 10);
        EngineLoop.RunSeconds(1f);
        // The float score is scaled by 100 and rounded: 12.346 gives 1234.6, which becomes 1235.
        Assert.Equal(1235, Scores["time"]);
        Assert.Equal(GPAchievementState.UNLOCKED, Achievements["once"].State);
        // Steps of 7 and then 4 leave 7, so the service keeps the highest count reported rather
        // than adding 7 and 4 to make 11.
        Assert.Equal(7, Achievements["steps"].CurrentSteps);

        service.ResetAchievements();
        service.SignOut();
        // Resetting brings the steps back to 0, and signing out reports "out".
        Assert.Equal(0, Achievements["steps"].CurrentSteps);
        Assert.Equal(new[] { "in", "out" }, m_events);

        // Signed out, a leaderboard asked for signs in again and opens.
        service.ShowLeaderboard("time");
        EngineLoop.RunSeconds(2f);
        Assert.Contains("[Google Play] leaderboard screen: time", Debug.Lines);
    }

    [Fact]
    public void GameCenterReportsWholeScoresAndProgressInPercent()
    {
        var service = Service<GameServices_iOS>();
        service.SignIn();
        EngineLoop.RunSeconds(1f);
        service.ShowAllLeaderboards();
        Assert.Equal(new[] { "in" }, m_events);
        Assert.Contains("[Game Center] leaderboards screen", Debug.Lines);

        service.SubmitScore(12.9f, "time");
        service.SubmitAchievement("journey", 3, 4);
        EngineLoop.RunSeconds(1f);
        // Game Center takes whole scores by truncation, so 12.9 gives 12, and it takes progress as
        // a percentage, so 3 of 4 gives 75.
        Assert.Equal(12, GameCenter.Scores["time"]);
        Assert.Equal(75.0, GameCenter.Progress["journey"]);
    }

    [Fact]
    public void EditorDummySignsInOnceAndOut()
    {
        var service = Service<GameServices_EditorDummy>();
        service.SignIn();
        // A second sign-in while already signed in reports "failed" instead of "in".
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
            // Neither service is signed in here, so none of these calls reaches the service
            // records.
            service.SubmitScore(5, "kills");
            service.SubmitAchievement("once", 1, 1);
        }
        EngineLoop.RunSeconds(1f);
        Assert.Empty(Scores);
        Assert.Empty(Achievements);
        Assert.Empty(GameCenter.Scores);
        Assert.Empty(GameCenter.Progress);
    }

    [Fact]
    public void LeaderboardSubmitsTheGameScoreTakesTheServicesAndResubmitsOnChange()
    {
        float best = 12.5f;
        Action<float, float> changed = null;
        // The service holds 2000, which is 20 in game units and above the local best of 12.5.
        Scores["time"] = 2000;
        var service = new GameServices_GooglePlay();
        // Arguments: the board name, a getter, a setter that keeps the larger score, the submit
        // call, and a subscription that stores the change handler so the test can raise a change.
        var board = new Leaderboard<float>("time", () => best, score => best = Math.Max(best, score), service.SubmitScore, handler => changed = handler);
        service.Initialise(new LeaderboardBase[] { board }, new Achievement[0], () => { }, () => { }, () => { });
        service.SignIn();
        EngineLoop.RunSeconds(2f);
        // On sign-in the board pulls the service score, and the max setter raises the local best
        // from 12.5 to 20.
        Assert.Equal(20f, best);

        best = 25f;
        // Raising a change resubmits the new best, so 25 is stored on the service as 2500.
        changed(20f, 25f);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(2500, Scores["time"]);
    }

    public static string[] Unlocked()
    {
        // Sorted, so assertions do not depend on the order in which achievements were unlocked.
        return Achievements.Values.Where(a => a.State == GPAchievementState.UNLOCKED).Select(a => a.Id).OrderBy(id => id).ToArray();
    }

    [Fact]
    public void ControllerSignsInOnFirstRunSendsReadyAndItsAchievementsCheckOnTheirMessage()
    {
        // A saved troll kill exists before the Title scene loads, so troll_slayer is unlocked as
        // soon as the controller signs in.
        SignInButtonTests.SaveTrollKill();
        int ready = 0;
        MessageDispatcher.AddListener(AchievementMessages.GAME_SERVICES_READY, m => ready++);
        GameServicesController controller = null;
        UnityEngine.UI.Button button = null;
        EngineLoop.LoadScene("Title", () =>
        {
            controller = new GameObject("GameServices").AddComponent<GameServicesController>();
            var show = new GameObject("ShowAchievements").AddComponent<ShowAchievements>();
            EngineLoop.SetField(show, "m_GooglePlayVersion", new GameObject("GooglePlay"));
            EngineLoop.SetField(show, "m_iOSVersion", new GameObject("iOS"));
            button = show.gameObject.AddComponent<UnityEngine.UI.Button>();
            // The tap is wired as a persistent listener, as a scene would wire it, so Press calls
            // OnTap on the component.
            button.onClick.AddPersistentListener(show, "OnTap");
        });
        EngineLoop.RunSeconds(2f);
        Assert.True(controller.SignedIn);
        // GAME_SERVICES_READY is sent once after the first sign-in.
        Assert.Equal(1, ready);
        Assert.Equal(new[] { "achievement_troll_slayer" }, Unlocked());

        AchievementsTests.Send(AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, new MessageDispatcherBasicTypes.IntValue((int)AchievementsLogic.AchievementTypes.HITTED_UNGOR));
        // The combat message unlocks beastman_killer within the Send call, without running a
        // frame.
        Assert.Equal(new[] { "achievement_beastman_killer", "achievement_troll_slayer" }, Unlocked());

        button.Press();
        Assert.Contains("[Google Play] achievements screen", Debug.Lines);
        controller.SignOut();
        // The default of 1 only comes back if the key is missing, so reading 0 shows that signing
        // out stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_CENTER_AUTH", 1));
    }
}
