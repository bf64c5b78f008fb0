/*
 * Covers how a warrior's data changes across dungeons: experience and hit points after a finished
 * dungeon, injuries and their healing, the weighted injury table, level-up thresholds and boosts,
 * per-dungeon combat stats collected from messages, shop sorting, and the level-up screen.
 * Warriors either come from a shipped actor resource or are built by hand. Actors are bare WQActor
 * objects whose private state and hit points are set by reflection through EndsIn. Combat is
 * driven by sending GAMEPLAY and DUNGEON messages with immediate delivery, so the stats component
 * has updated before the next line runs. Saved reads private counters that have no public getter.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WarriorProgressionTests : EngineTest
{
    /// <summary>A warrior recruited from the shipped actor instance: level 2, 30 hit points.</summary>
    public static WQWarriorData Recruit()
    {
        return new WQWarriorData(Resources.Load<WQWarriorActorInstance>("Warriors/Aldric"));
    }

    static WQActor Actor(string name)
    {
        return new GameObject(name).AddComponent<WQActor>();
    }

    static void EndsIn(WQActor actor, DungeonActor.State state, float hitPoints)
    {
        // Replaces the whole attribute value map, so hit points are the only attribute present
        // afterwards.
        EngineLoop.SetField(actor, "m_state", state);
        EngineLoop.SetField(actor.GameplayAttributes, "m_values", new Dictionary<WQGameplayAttributes.AttributeType, float> { { WQGameplayAttributes.AttributeType.HitPoints, hitPoints } });
    }

    /// <summary>A counter as the save data keeps it.</summary>
    static int Saved(WQWarriorStats stats, string counter)
    {
        // If the field is renamed, GetField returns null and GetValue then throws a
        // NullReferenceException.
        return (int)typeof(WQWarriorStats).GetField(counter, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(stats);
    }

    static void Send(string type, object data)
    {
        // IMMEDIATE delivery runs the listeners inside SendMessage, so asserts right after the
        // call see the effect.
        MessageDispatcher.SendMessage(null, type, data, EnumMessageDelay.IMMEDIATE);
    }

    static WQWarriorInjury Injury(string name)
    {
        return new WQWarriorInjury(Resources.Load<WQWarriorInjuryData>("Injuries/" + name));
    }

    [Fact]
    public void RecruitStartsFullAndEarnsExperienceFromAWonDungeonButNotAQuitOne()
    {
        WQWarriorData warrior = Recruit();
        Assert.Equal(30, warrior.Attributes.HitPoints);
        Assert.Equal(30, warrior.Attributes.MaxHitPoints);
        Assert.Equal(100, warrior.Attributes.ExperiencePoints);
        Assert.Equal(3, warrior.Devices.Count);

        WQActor actor = Actor("Aldric"), enemy = Actor("Goblin");
        WQWarriorGameplayStats.AddGameplayStats(actor);
        WQWarriorStats dungeonStats = actor.GetComponent<WQWarriorGameplayStats>().Stats;
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(actor, enemy, 5, false, false, false));
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(enemy, actor, 3, false, false, false));
        EndsIn(actor, DungeonActor.State.Idle, 26.6f);

        // The actor dealt 5 and took 3. Dealt damage counts double and received damage single: 5×2
        // + 3×1 = 13, and 100 + 13 = 113 experience.
        warrior.HandleDungeonCompleted(new DungeonGameplayEndData(DungeonGameplayEndData.DungeonResult.Success), actor, dungeonStats, out WQWarriorInjury injury, out int xp);

        Assert.Null(injury);
        Assert.Equal(5 * 2 + 3 * 1, xp);
        Assert.Equal(113, warrior.Attributes.ExperiencePoints);
        // The actor's 26.6 remaining hit points become 27 on the warrior, so the carried value is
        // rounded, not truncated.
        Assert.Equal(27, warrior.Attributes.HitPoints);
        Assert.Equal(5, warrior.Stats.DamageDealt);
        Assert.Equal(1, Saved(warrior.Stats, "m_successfulDungeons"));

        // A quit dungeon still counts as completed, raising the total to 2, but adds no success
        // and no experience.
        warrior.HandleDungeonCompleted(new DungeonGameplayEndData(DungeonGameplayEndData.DungeonResult.Quit), actor, dungeonStats, out injury, out xp);
        Assert.Equal(0, xp);
        Assert.Equal(113, warrior.Attributes.ExperiencePoints);
        Assert.Equal(2, Saved(warrior.Stats, "m_dungeonsCompleted"));
        Assert.Equal(1, Saved(warrior.Stats, "m_successfulDungeons"));
    }

    [Fact]
    public void KnockedDownWarriorIsInjuredGetsNoExperienceAndAVictoryHealsOnlyHealableInjuries()
    {
        WQWarriorData warrior = Recruit();
        WQWarriorInjury ribs = Injury("CrackedRibs"), knee = Injury("BadKnee");
        warrior.Injuries.Add(ribs);
        warrior.Injuries.Add(knee);
        WQActor actor = Actor("Aldric");
        // Knocked down at 0 hit points: even with a Success result, the warrior gets an injury and
        // no experience.
        EndsIn(actor, DungeonActor.State.KnockedDown, 0f);
        var dungeonStats = new WQWarriorStats();
        dungeonStats.AddDamageDealt(20);

        warrior.HandleDungeonCompleted(new DungeonGameplayEndData(DungeonGameplayEndData.DungeonResult.Success), actor, dungeonStats, out WQWarriorInjury injury, out int xp);

        Assert.NotNull(injury);
        Assert.Equal(0, xp);
        Assert.Equal(0, warrior.Attributes.HitPoints);
        // The victory removes one injury but keeps the other, whose completion count stays at 0,
        // so only some injuries are healable.
        Assert.DoesNotContain(ribs, warrior.Injuries);
        Assert.Contains(knee, warrior.Injuries);
        Assert.Equal(0, knee.SuccessfulDungeonCompletions);
        Assert.Equal(0, Saved(warrior.Stats, "m_successfulDungeons"));
        // Damage dealt still carries over even though the dungeon gave no experience and no
        // success.
        Assert.Equal(20, warrior.Stats.DamageDealt);
    }

    [Fact]
    public void InjuryTablePicksByWeightAndGivesNoInjuryAtTheCap()
    {
        WQWarriorData warrior = Recruit();
        WQWarriorInjuryTable table = WQGameplayData.InjuryTable;
        // 400 draws are enough to see all four outcomes. NoInjury at weight 6 of 10 averages 240
        // of them, and 180–300 leaves room for spread.
        var picks = Enumerable.Range(0, 400).Select(i => table.CreateInjury(warrior).Data.name).ToList();
        Assert.Equal(new[] { "BadKnee", "CrackedRibs", "DeepWound", "NoInjury" }, picks.Distinct().OrderBy(n => n));
        Assert.InRange(picks.Count(n => n == "NoInjury"), 180, 300);   // weight 6 of 10

        // Once MAX_INJURIES injuries are held, the table must give only NoInjury, checked over 20
        // draws.
        for (int i = 0; i < WQWarriorInjuryTable.MAX_INJURIES; i++) warrior.Injuries.Add(Injury("BadKnee"));
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("NoInjury", table.CreateInjury(warrior).Data.name));
    }

    [Fact]
    public void LevelUpNeedsTheThresholdRaisesOneLevelAndAppliesABoost()
    {
        WQWarriorLevelUpTable table = WQGameplayData.LevelUpTable;
        Assert.Equal(250, table.DetermineXPRequirementForLevel(3));
        Assert.Equal(470, table.DetermineXPRequirementForLevel(4));   // 475 to two significant digits
        WQWarriorData warrior = Recruit();
        // The recruit's 100 experience is below the 250 needed for level 3, so LevelUp returns
        // null and changes nothing.
        Assert.False(warrior.HasEnoughXPToLevelUp());
        Assert.Null(warrior.LevelUp());

        // Experience is not deducted on level-up: the 500 stays above the 470 needed for level 4,
        // so a second level-up works.
        warrior.Attributes.IncreaseXP(400);
        int before = Total(warrior.Attributes);
        WQWarriorLevelUpEntry boost = warrior.LevelUp();

        Assert.Equal(3, warrior.Attributes.Level);
        // The seven-stat sum grows by exactly BoostAmount, whichever stat the boost picked.
        Assert.Equal(before + boost.BoostAmount, Total(warrior.Attributes));
        Assert.True(warrior.HasEnoughXPToLevelUp());
        warrior.LevelUp();
        Assert.Equal(4, warrior.Attributes.Level);
    }

    static int Total(WQWarriorAttributes a)
    {
        // HitPoints is left out of the sum, so current damage or healing does not change the
        // total; MaxHitPoints is included.
        return a.ActionPoints + a.NumItemSlots + a.MaxHitPoints + a.Strength + a.Dexterity + a.Speed + a.Intelligence;
    }

    [Fact]
    public void WoundedWarriorWithEveryStatCappedGetsNoBoost()
    {
        var a = new WQWarriorAttributes();
        // A level 2 warrior whose stats are set high and whose hit points are below the maximum,
        // so that no boost can be picked.
        var warrior = new WQWarriorData("Bran", null, new List<WQPurchasableDevice>(), a, new WQWarriorStats(), new List<WQWarriorInjury>(), 0);
        a.ActionPoints = a.NumItemSlots = 8;
        a.Strength = a.Dexterity = a.Speed = a.Intelligence = 10;
        a.MaxHitPoints = 100;
        a.HitPoints = 40;
        a.IncreaseXP(100);

        // With no valid boost, LevelUp returns null, leaves the level at 2 and logs an error.
        Assert.Null(warrior.LevelUp());
        Assert.Equal(2, a.Level);
        Assert.Equal(100, a.MaxHitPoints);
        Assert.Contains("Error: Failed to pick valid level up boost", Debug.Lines);
    }

    [Fact]
    public void GameplayStatsCountOnlyTheirOwnWarriorsCombatHealingAndKnockDowns()
    {
        WQActor actor = Actor("Aldric"), ally = Actor("Bran"), enemy = Actor("Goblin");
        WQWarriorGameplayStats.AddGameplayStats(actor);
        WQWarriorStats stats = actor.GetComponent<WQWarriorGameplayStats>().Stats;

        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(actor, enemy, 4, false, false, false));
        // A miss is zero damage with the miss flag set. The next result carries the kill flag
        // against an enemy already set to Dead.
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(actor, enemy, 0, true, false, false));
        EngineLoop.SetField(enemy, "m_state", DungeonActor.State.Dead);
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(actor, enemy, 7, false, false, true));
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(enemy, actor, 3, false, false, false));
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(enemy, actor, 2, false, true, false));
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(ally, enemy, 9, false, false, false));
        Send("GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED", new WQGameplayAttributeModifierApplyData(actor, Modifier(6f)));
        Send("GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED", new WQGameplayAttributeModifierApplyData(actor, Modifier(-3f)));
        Send("GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED", new WQGameplayAttributeModifierApplyData(ally, Modifier(4f)));
        Send("DUNGEON__KNOCKED_DOWN", actor);
        Send("DUNGEON__KNOCKED_DOWN", ally);

        // Expected values: hits 2 (the 4 and the 7), misses 1, damage dealt 4 + 7 = 11, highest
        // single hit 7, kills 1, damage received 3, deflected 2, healed 6 (the −3 and the ally's 4
        // are not counted), knocked down 1 (the ally's is not counted).
        Assert.Equal(new[] { 2, 1, 11, 7, 1, 3, 2, 6, 1 }, new[] { Saved(stats, "m_hits"), Saved(stats, "m_misses"), stats.DamageDealt, stats.HighestSingleHitDamage,
            Saved(stats, "m_kills"), stats.DamageRecieved, stats.DamageDeflected, stats.DamageHealed, stats.TimesKnockedDown });

        // After removal the listener is gone, so a later knock-down leaves the count at 1. The
        // component's absence is checked only after a frame has run.
        WQWarriorGameplayStats.RemoveGameplayStats(actor);
        Send("DUNGEON__KNOCKED_DOWN", actor);
        EngineLoop.Frame();
        Assert.Equal(1, stats.TimesKnockedDown);
        Assert.Null(actor.GetComponent<WQWarriorGameplayStats>());
    }

    static WQGameplayAttributeModifier Modifier(float value)
    {
        var modifier = new WQGameplayAttributeModifier();
        // Only m_value is set; every other modifier field keeps its default.
        EngineLoop.SetField(modifier, "m_value", value);
        return modifier;
    }

    [Fact]
    public void DeflectedHitCountsAsAHitWithNoDamageDealtOrKill()
    {
        WQActor actor = Actor("Aldric"), enemy = Actor("Goblin");
        WQWarriorGameplayStats.AddGameplayStats(actor);
        EngineLoop.SetField(enemy, "m_state", DungeonActor.State.Dead);

        // A deflected hit counts as a hit, but its 6 damage adds neither to damage dealt nor to
        // the highest hit, and no kill is counted even though the enemy is Dead.
        Send("GAMEPLAY__COMBAT_RESULT", new CombatResult(actor, enemy, 6, false, true, false));

        WQWarriorStats stats = actor.GetComponent<WQWarriorGameplayStats>().Stats;
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Saved(stats, "m_hits"), stats.DamageDealt, stats.HighestSingleHitDamage, Saved(stats, "m_kills") });
    }

    [Fact]
    public void ShopListsOutfitsWeaponsSkillsThenItemsEachByName()
    {
        // Reversing the source order ensures the result comes from sorting, not from the order the
        // data was stored in.
        var devices = WQGameplayData.GlobalDevicesData.AllDevices.Values.Reverse()
            .Select(d => new WQPurchasableDevice(d, WQGameplayData.DeviceEconomyData)).ToList();

        var sorted = WQPurchasableDeviceSorter.SortDeviceList(devices);

        // Category order comes first (outfits, weapons, skills, items), then names in alphabetical
        // order within each category.
        Assert.Equal(new[] { "Chain Mail", "Leather Armour", "Bow", "Sword", "Bash", "Healing Potion" }, sorted.Select(p => p.Device.Name));
    }

    [Fact]
    public void LevelUpScreenShowsTheWarriorAndCallsBackOnceOnTapOrBack()
    {
        UIIPLWarriorLevelUp panel = null;
        Button tap = null;
        EngineLoop.LoadScene("Map", () =>
        {
            var root = new GameObject("LevelUpPanel");
            var card = Child(root, "Card");
            // GetComponentsInChildren returns these texts in creation order, matching level, name
            // and effect in the assertion.
            foreach (string text in new[] { "Level", "CharacterName", "Effect" }) Child(card, text).AddComponent<TMPro.TextMeshProUGUI>();
            Child(card, "Portrait").AddComponent<Image>();
            Child(card, "HealthBar").AddComponent<Slider>();
            panel = root.AddComponent<UIIPLWarriorLevelUp>();
            tap = root.AddComponent<Button>();
            tap.onClick.AddPersistentListener(panel, "OnButtonTapped");
        });
        WQWarriorData warrior = Recruit();
        warrior.Attributes.HitPoints = 15;
        int calls = 0;

        panel.LoadScreen(new WQPurchasableWarrior(warrior), Resources.Load<WQWarriorLevelUpEntry>("LevelUpEntries/Strength"), () => calls++);

        Assert.Equal(new[] { "Level 2", "Aldric", "Strength +1" }, panel.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));
        Assert.Equal("Knight", panel.GetComponentInChildren<Image>().sprite.name);
        // 15 of 30 hit points fills the bar to 0.5.
        Assert.Equal(0.5f, panel.GetComponentInChildren<Slider>().value);
        tap.Press();
        // A tap followed by Escape produces only one callback. A second LoadScreen rearms the
        // panel, so Escape alone then counts as the second call.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunFrames(2);
        Assert.Equal(1, calls);

        panel.LoadScreen(new WQPurchasableWarrior(warrior), Resources.Load<WQWarriorLevelUpEntry>("LevelUpEntries/Strength"), () => calls++);
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunFrames(2);
        Assert.Equal(2, calls);
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
