/*
 * Checks that dungeon combat, engagement and surface-turn messages are turned into combat
 * achievement progress, and that WQAchievements submits region achievements to Google Play once
 * map save data exists. LoadDungeon records every UPDATE_COMBAT_ACHIEVEMENT payload in m_progress
 * and builds a Dungeon scene with a DungeonAchievementManager and three 10 hit point actors. Hit,
 * SurfaceTurn and Engagement forge the game's own messages. Each test then compares the recorded
 * progress with the expected list. No frame is advanced between Send and the assertions, so the
 * tests rely on each message being handled inside the Send call.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using Xunit;
using Types = AchievementsLogic.AchievementTypes;

public class AchievementsTests : EngineTest
{
    /// <summary>
    /// Progress types in the order they were reported; duplicates are kept, so one message per
    /// achievement event can be counted.
    /// </summary>
    readonly List<Types> m_progress = new List<Types>();
    WQActor m_warrior, m_ungor, m_troll;
    const WQGameplayAttributes.AttributeType HP = WQGameplayAttributes.AttributeType.HitPoints;

    /// <summary>
    /// Shared with GameServicesTests, which uses it to drive the same messages.
    /// </summary>
    internal static void Send(string type, object data = null)
    {
        MessageDispatcher.SendMessage(null, type, data, 0f);
    }

    void LoadDungeon()
    {
        // The payload is an IntValue holding the AchievementTypes number, cast back here so the
        // list compares with enum values.
        MessageDispatcher.AddListener(AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT,
            m => m_progress.Add((Types)((MessageDispatcherBasicTypes.IntValue)m.Data).Value));
        EngineLoop.LoadScene("Dungeon", () =>
        {
            new GameObject("Achievements").AddComponent<DungeonAchievementManager>();
            m_warrior = Actor(WQActor.ActorType.Player, "Warrior");
            m_ungor = Actor(WQActor.ActorType.Enemy, "BeastmanUngor");
            m_troll = Actor(WQActor.ActorType.Enemy, "StoneTroll");
        });
    }

    /// <summary>
    /// The class asset's name carries the class ("StoneTroll", "BeastmanUngor"), and the private
    /// type and class fields are set by reflection because the component exposes no setters for
    /// them.
    /// </summary>
    static WQActor Actor(WQActor.ActorType type, string className)
    {
        var actor = new GameObject(className).AddComponent<WQActor>();
        var actorClass = ScriptableObject.CreateInstance<WQActorClass>();
        actorClass.name = className;
        EngineLoop.SetField(actor, "m_actorType", type);
        EngineLoop.SetField(actor, "m_class", actorClass);
        actor.GameplayAttributes.SetValue(HP, 10f);
        return actor;
    }

    /// <summary>
    /// Hit points are set before the result is sent, so the manager reads the target's state after
    /// the blow. For example, 0 means the hit killed it.
    /// </summary>
    static void Hit(WQActor attacker, WQActor target, float hitPointsLeft)
    {
        target.GameplayAttributes.SetValue(HP, hitPointsLeft);
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(attacker, target, 5f, false, false, false));
    }

    static void SurfaceTurn(int fireTiles)
    {
        var fire = ScriptableObject.CreateInstance<SurfaceTypeData>();
        fire.Name = "Fire";
        // Each surface gets its own new tile; the lazy query is materialised by ToList below, so
        // the tiles are created once.
        var surfaces = Enumerable.Range(0, fireTiles).Select(i => new Surface(fire, new GameObject("Tile").AddComponent<RoomTile>()));
        Send("GAMEPLAY__SURFACE_TURN_DATA", new SurfaceTurnData(surfaces.ToList()));
    }

    [Fact]
    public void PlayerKillsOfTheUngorAndTrollAndALavaTurnSendTheirProgress()
    {
        LoadDungeon();
        Hit(m_warrior, m_ungor, 2f);
        Hit(m_warrior, m_ungor, 0f);
        Hit(m_troll, m_warrior, 0f);
        Hit(m_warrior, m_troll, 0f);
        SurfaceTurn(AchievementsLogic.FLOOR_IS_LAVA_TILES - 1);
        SurfaceTurn(AchievementsLogic.FLOOR_IS_LAVA_TILES);
        Assert.Equal(new[] { Types.HITTED_UNGOR, Types.HITTED_TROLL, Types.FLOOR_IS_LAVA }, m_progress);
    }

    static EngagementData Engagement(WQActor actor, params WQActor[] targets)
    {
        var data = new TargetsData();
        data.PrimaryTargets.AddRange(targets.Select(t => new DungeonActorBoardLocation(t)));
        return new EngagementData(actor, data);
    }

    [Fact]
    public void APlayerEngagementIsTrackedToItsEndAndAnEnemysIsNot()
    {
        LoadDungeon();
        EngagementData engagement = Engagement(m_warrior, m_ungor, m_troll);
        Send("DUNGEON__ENGAGEMENT_START", engagement);
        m_ungor.GameplayAttributes.SetValue(HP, 0f);
        m_troll.GameplayAttributes.SetValue(HP, 0f);
        Send("DUNGEON__ENGAGEMENT_END", engagement);
        Send("DUNGEON__ENGAGEMENT_END", engagement);
        Assert.Equal(new[] { Types.DOWN_IN_ONE, Types.DOWN_IN_ONE, Types.SOLO }, m_progress);

        m_progress.Clear();
        EngagementData enemy = Engagement(m_troll, m_warrior);
        Send("DUNGEON__ENGAGEMENT_START", enemy);
        m_warrior.GameplayAttributes.SetValue(HP, 0f);
        Send("DUNGEON__ENGAGEMENT_END", enemy);
        Assert.Empty(m_progress);
    }

    /// <summary>
    /// A Middenland region with quests MD02 and MD03, each marked completed only when its name is
    /// passed in.
    /// </summary>
    static MapConfigData Map(params string[] completedAreas)
    {
        var region = new MapRegionConfigData("Middenland");
        foreach (string area in new[] { "MD02", "MD03" })
        {
            var point = MapDungeonPointDisplayData.Create(area, Vector3.zero, completedAreas.Contains(area), MapDungeonQuest.eDungeonType.Region);
            region.RegionQuests.Add(new MapDungeonQuest(point, area));
        }
        var map = new MapConfigData();
        map.Regions.Add(region);
        return map;
    }

    [Fact]
    public void WQAchievementsSubmitsOnceSaveDataIsReadyAndTakesShowAndReset()
    {
        // Connecting and running 1.5 seconds leaves Google Play signed in before any achievement
        // is submitted.
        GooglePlayConnection.Instance.Connect();
        EngineLoop.RunSeconds(1.5f);
        WQAchievements first = null, second = null;
        EngineLoop.LoadScene("PreTitle", () => first = new GameObject("Achievements").AddComponent<WQAchievements>());
        EngineLoop.LoadScene("Title", () => second = new GameObject("Achievements").AddComponent<WQAchievements>());
        // The second component is null or destroyed, so only the instance made in PreTitle
        // survives into Title.
        Assert.True(first);
        Assert.False(second);
        Assert.Empty(GameServicesTests.Unlocked());

        SaveDataManager.Save(SaveDataManager.DataListNames.Map, Map("MD03"));
        // Two frames after the save, the completed MD03 is unlocked without any message being
        // sent.
        EngineLoop.RunFrames(2);
        Assert.Equal(new[] { "achievement_md_03" }, GameServicesTests.Unlocked());

        SaveDataManager.Save(SaveDataManager.DataListNames.Map, Map("MD02", "MD03"));
        // This path unlocks within the Send call, with no frame run, and adds MD02 to the unlocked
        // list.
        Send(AchievementMessages.REGION_QUEST_ACHIEVEMENT);
        Assert.Equal(new[] { "achievement_md_02", "achievement_md_03" }, GameServicesTests.Unlocked());

        Send(AchievementMessages.SHOW_ACHIEVEMENTS);
        Send(AchievementMessages.RESET_ACHIEVEMENTS);
        Assert.Contains("[Google Play] achievements screen", Debug.Lines);
        Assert.Empty(GameServicesTests.Unlocked());
    }
}
