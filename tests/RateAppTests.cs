/*
 * Drives the rate-app component on the map scene by sending MAP__RATE_APP messages that carry a
 * one-region map config. After each message it checks how many rate dialogs were logged and which
 * reminder count PlayerPreferencesManager stores. The constructor loads the map before every test,
 * Send builds the payload, and Prompts counts dialog lines in the log. The cases cover the first
 * prompt after area MD03 is completed, a countdown of three completions before the next prompt,
 * silence for other areas or an uncompleted MD03, and a Never answer that still holds after a
 * relaunch.
 */
using System.Linq;
using com.ootii.Messages;
using PaperPlaneTools;
using UnityEngine;
using Xunit;

public class RateAppTests : EngineTest
{
    public RateAppTests()
    {
        LoadMap();
    }

    static void LoadMap()
    {
        EngineLoop.LoadScene("Map", () => new GameObject("RateApp").AddComponent<WQRateApp>());
    }

    /// <summary>The map sends its data: Middenland holds a quest in the given area.</summary>
    static void Send(string area, bool completed)
    {
        var region = new MapRegionConfigData("Middenland");
        var point = MapDungeonPointDisplayData.Create("RegionDungeon", Vector3.zero, completed, MapDungeonQuest.eDungeonType.Region);
        region.RegionQuests.Add(new MapDungeonQuest(point, area));
        var map = new MapConfigData();
        map.Regions.Add(region);
        MessageDispatcher.SendMessage(null, "MAP__RATE_APP", map, 0f);
    }

    static int Prompts() { return Debug.Lines.Count(l => l.StartsWith("[device] rate dialog")); }

    [Fact]
    public void AfterMD03TheRateBoxShowsThenCountsDownThree()
    {
        Send("MD03", true);
        Assert.Equal((1, 3), (Prompts(), PlayerPreferencesManager.GetRateAppReminder()));
        // Each of these three completions lowers the reminder by one, from 3 to 0, without a new
        // dialog. The next completion, at 0, prompts again.
        for (int i = 0; i < 3; i++) Send("MD03", true);
        Assert.Equal((1, 0), (Prompts(), PlayerPreferencesManager.GetRateAppReminder()));
        Send("MD03", true);
        Assert.Equal(2, Prompts());
    }

    [Fact]
    public void NothingUntilMD03IsCompleted()
    {
        Send("MD02", true);
        Send("MD03", false);
        Assert.Equal(0, Prompts());
        Assert.False(PlayerPrefs.HasKey(PlayerPreferencesManager.RATE_APP_REMINDER));
    }

    [Fact]
    public void APlayerWhoSaidNoIsNotAskedAgainAfterARestart()
    {
        RateBox.Instance.PlayerAnswer = RateBox.Answer.Never;
        Send("MD03", true);
        // Reset on the same data path keeps stored preferences, so the Never answer has to come
        // back from storage. The scene is gone after the reset and must be loaded again.
        EngineLoop.Reset(DataPath);   // the next launch
        LoadMap();
        for (int i = 0; i < 5; i++) Send("MD03", true);
        Assert.Equal((0, -1), (Prompts(), PlayerPreferencesManager.GetRateAppReminder()));
    }
}
