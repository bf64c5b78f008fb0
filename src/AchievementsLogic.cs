/*
 * Gives each achievement its current progress and keeps the combat counters up to date. Once the
 * save data is ready, Initialize listens for UPDATE_COMBAT_ACHIEVEMENT, which raises and saves one
 * counter and then sends POST_COMBAT_CHECK or POST_UPDATE_CHECK. It also listens for the two map
 * messages, which send POST_UPDATE_CHECK. The counter checks read the achievements save data, and
 * the area and region checks read the completed region quests in the map save data and return 1 or
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;

/// <summary>
/// The checks behind the game's achievements. Each returns the progress kept by the game: the
/// counters saved with the save data (raised by UPDATE_COMBAT_ACHIEVEMENT), and for the areas and
/// regions the completed region quests of the map's save data.
/// </summary>
public static class AchievementsLogic
{
    /// <summary>
    /// These are the counter types, not the service's ACHIEVEMENT_TYPE list: the two HITTED types
    /// back BeastManKiller and TrollSlayer, and regions and areas have no entry because their
    /// checks read the map.
    /// </summary>
    public enum AchievementTypes
    {
        HITTED_UNGOR, HITTED_TROLL, FLOOR_IS_LAVA, SOLO, DOWN_IN_ONE, DOCTOR,
        TANK, HEROIC, LEGENDARY, WITH_LUCK, KEEP_GOING, COMPULSIVE_SHOPPER,
        I_AM_NOT_DRUNK, TRAVELLER, AN_INTERESTING_JOURNEY, WHERE_IS_THE_DOCTOR, PRIEST, ON_THE_ROCKS,
        SUNDAY_ROAST, GOLD_FEVER, DOPPLEGANGERS, CHICKEN, BEFORE_YOU_CAN_SEE_ME, FRIENDLY_FIRE
    }

    /// <summary>
    /// Fire tiles one surface turn must hold to earn FLOOR_IS_LAVA.
    /// </summary>
    public const int FLOOR_IS_LAVA_TILES = 10;

    /// <summary>
    /// These names are matched exactly against RegionName in the map data and are the keys of
    /// REGION_AREAS.
    /// </summary>
    private const string MIDDENLAND = "Middenland";
    private const string REIKLAND = "Reikland";
    private const string TALABECLAND = "Talabecland";

    /// <summary>
    /// The areas of each region, one region quest each; a region is complete with all of them.
    /// </summary>
    private static readonly Dictionary<string, string[]> REGION_AREAS = new Dictionary<string, string[]>
    {
        { MIDDENLAND, new[] { "MD00", "MD01", "MD02", "MD03", "MD04", "MD05", "MD06", "MD07", "MD08", "MD09" } },
        { REIKLAND, new[] { "RK01", "RK02", "RK03", "RK04", "RK05", "RK06", "RK07", "RK08", "RK09", "RK10" } },
        { TALABECLAND, new[] { "TB01", "TB02", "TB03", "TB04", "TB05", "TB06", "TB07" } }
    };

    /// <summary>
    /// The types whose achievements check on POST_COMBAT_CHECK; the others check on POST_UPDATE_CHECK.
    /// </summary>
    private static readonly AchievementTypes[] COMBAT_TYPES =
    {
        AchievementTypes.SOLO, AchievementTypes.DOCTOR, AchievementTypes.TANK, AchievementTypes.WITH_LUCK,
        AchievementTypes.KEEP_GOING, AchievementTypes.WHERE_IS_THE_DOCTOR, AchievementTypes.PRIEST,
        AchievementTypes.DOPPLEGANGERS, AchievementTypes.BEFORE_YOU_CAN_SEE_ME
    };

    /// <summary>
    /// The listeners added by Initialize, or null when none are registered.
    /// </summary>
    private static MessageDispatcherUtility.Listener[] s_listeners;

    /// <summary>
    /// False while the save data is not ready. Otherwise starts listening for progress (once, however
    /// often it is called) and returns true.
    /// </summary>
    public static bool Initialize()
    {
        // Nothing is registered while the save data is not initialized; the caller gets false.
        if( SaveDataManager.IsInitialized == false )
        {
            return false;
        }

        // Removing the previous listeners first means a second Initialize does not register each
        // handler twice.
        RemoveListeners();
        s_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener( AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, OnUpdateCombatAchievement ),
            new MessageDispatcherUtility.Listener( AchievementMessages.REGION_QUEST_ACHIEVEMENT, OnMapProgress ),
            new MessageDispatcherUtility.Listener( AchievementMessages.COMPLETE_REGION, OnMapProgress ) );
        return true;
    }

    public static void RemoveListeners()
    {
        if( s_listeners != null )
        {
            MessageDispatcherUtility.RemoveListeners( s_listeners, true );
            s_listeners = null;
        }
    }

    #region Checks

    /// <summary>
    /// Counter checks return how often a type was raised, for example 2 after two
    /// UPDATE_COMBAT_ACHIEVEMENT messages for SOLO, and 0 with no save data.
    /// </summary>
    public static long BeastManKiller() { return Count( AchievementTypes.HITTED_UNGOR ); }
    public static long Solo() { return Count( AchievementTypes.SOLO ); }
    public static long DownInOne() { return Count( AchievementTypes.DOWN_IN_ONE ); }
    public static long TrollSlayer() { return Count( AchievementTypes.HITTED_TROLL ); }
    public static long Doctor() { return Count( AchievementTypes.DOCTOR ); }
    public static long Tank() { return Count( AchievementTypes.TANK ); }
    public static long Heroic() { return Count( AchievementTypes.HEROIC ); }
    public static long Legendary() { return Count( AchievementTypes.LEGENDARY ); }
    public static long WithLuck() { return Count( AchievementTypes.WITH_LUCK ); }
    public static long KeepGoing() { return Count( AchievementTypes.KEEP_GOING ); }
    public static long CompulsiveShopper() { return Count( AchievementTypes.COMPULSIVE_SHOPPER ); }
    public static long ImNotDrunk() { return Count( AchievementTypes.I_AM_NOT_DRUNK ); }
    public static long Traveller() { return Count( AchievementTypes.TRAVELLER ); }
    public static long AnInterestingJourney() { return Count( AchievementTypes.AN_INTERESTING_JOURNEY ); }
    public static long WhereIsTheDoctor() { return Count( AchievementTypes.WHERE_IS_THE_DOCTOR ); }
    public static long Priest() { return Count( AchievementTypes.PRIEST ); }
    public static long OnTheRocks() { return Count( AchievementTypes.ON_THE_ROCKS ); }
    public static long SundayRoast() { return Count( AchievementTypes.SUNDAY_ROAST ); }
    public static long FloorIsLava() { return Count( AchievementTypes.FLOOR_IS_LAVA ); }
    public static long GoldFever() { return Count( AchievementTypes.GOLD_FEVER ); }
    public static long Dopplegangers() { return Count( AchievementTypes.DOPPLEGANGERS ); }
    /// <summary>
    /// Region checks return 1 only when every area of the region has a completed quest, and 0
    /// otherwise.
    /// </summary>
    public static long Middenland() { return RegionCompleted( MIDDENLAND ); }
    public static long Reikland() { return RegionCompleted( REIKLAND ); }
    public static long Chicken() { return Count( AchievementTypes.CHICKEN ); }
    public static long BeforeYouCanSeeMe() { return Count( AchievementTypes.BEFORE_YOU_CAN_SEE_ME ); }
    public static long FriendlyFire() { return Count( AchievementTypes.FRIENDLY_FIRE ); }
    /// <summary>
    /// Area checks return 1 when the region has a completed quest in that area, and 0 otherwise.
    /// </summary>
    public static long MD_00() { return AreaCompleted( MIDDENLAND, "MD00" ); }
    public static long MD_01() { return AreaCompleted( MIDDENLAND, "MD01" ); }
    public static long MD_02() { return AreaCompleted( MIDDENLAND, "MD02" ); }
    public static long MD_03() { return AreaCompleted( MIDDENLAND, "MD03" ); }
    public static long MD_04() { return AreaCompleted( MIDDENLAND, "MD04" ); }
    public static long MD_05() { return AreaCompleted( MIDDENLAND, "MD05" ); }
    public static long MD_06() { return AreaCompleted( MIDDENLAND, "MD06" ); }
    public static long MD_07() { return AreaCompleted( MIDDENLAND, "MD07" ); }
    public static long MD_08() { return AreaCompleted( MIDDENLAND, "MD08" ); }
    public static long MD_09() { return AreaCompleted( MIDDENLAND, "MD09" ); }
    public static long RK_01() { return AreaCompleted( REIKLAND, "RK01" ); }
    public static long RK_02() { return AreaCompleted( REIKLAND, "RK02" ); }
    public static long RK_03() { return AreaCompleted( REIKLAND, "RK03" ); }
    public static long RK_04() { return AreaCompleted( REIKLAND, "RK04" ); }
    public static long RK_05() { return AreaCompleted( REIKLAND, "RK05" ); }
    public static long RK_06() { return AreaCompleted( REIKLAND, "RK06" ); }
    public static long RK_07() { return AreaCompleted( REIKLAND, "RK07" ); }
    public static long RK_08() { return AreaCompleted( REIKLAND, "RK08" ); }
    public static long RK_09() { return AreaCompleted( REIKLAND, "RK09" ); }
    public static long RK_10() { return AreaCompleted( REIKLAND, "RK10" ); }
    public static long TB_01() { return AreaCompleted( TALABECLAND, "TB01" ); }
    public static long TB_02() { return AreaCompleted( TALABECLAND, "TB02" ); }
    public static long TB_03() { return AreaCompleted( TALABECLAND, "TB03" ); }
    public static long TB_04() { return AreaCompleted( TALABECLAND, "TB04" ); }
    public static long TB_05() { return AreaCompleted( TALABECLAND, "TB05" ); }
    public static long TB_06() { return AreaCompleted( TALABECLAND, "TB06" ); }
    public static long TB_07() { return AreaCompleted( TALABECLAND, "TB07" ); }
    public static long Talabecland() { return RegionCompleted( TALABECLAND ); }

    #endregion

    private static long Count( AchievementTypes type )
    {
        AchievementsSaveData data = SaveDataManager.Load( SaveDataManager.DataListNames.Achievements ) as AchievementsSaveData;
        // With no achievements save data yet, every type counts as zero.
        return data != null ? data.Count( type ) : 0;
    }

    private static MapRegionConfigData Region( string regionName )
    {
        MapConfigData map = SaveDataManager.Load( SaveDataManager.DataListNames.Map ) as MapConfigData;
        // Returns the first region with that name, or null when the map save data or the region is
        // missing.
        return map != null ? map.Regions.FirstOrDefault( region => region.RegionName == regionName ) : null;
    }

    private static bool QuestCompleted( MapRegionConfigData region, string area )
    {
        // A null region counts as not completed; otherwise one completed quest in the area is
        // enough, whatever the region's other quests for that area.
        return region != null && region.RegionQuests.Any( quest => quest.Area == area && quest.DungeonDisplay.IsCompleted );
    }

    private static long AreaCompleted( string regionName, string area )
    {
        return QuestCompleted( Region( regionName ), area ) ? 1 : 0;
    }

    private static long RegionCompleted( string regionName )
    {
        MapRegionConfigData region = Region( regionName );
        // The area list comes from REGION_AREAS, not from the map, so an area with no quest counts
        // as not done: Talabecland with TB01 to TB06 completed and no TB07 quest returns 0.
        return REGION_AREAS[ regionName ].All( area => QuestCompleted( region, area ) ) ? 1 : 0;
    }

    /// <summary>
    /// Raises and saves the type's counter, then lets its achievements check.
    /// </summary>
    private static void OnUpdateCombatAchievement( IMessage message )
    {
        // The message data is an IntValue that holds the AchievementTypes value as an int, as
        // AchievementEngagement sends it.
        AchievementTypes type = ( AchievementTypes )( message.Data as MessageDispatcherBasicTypes.IntValue ).Value;

        // With no saved counters a new set is started, so the first raise saves a count of 1.
        AchievementsSaveData data = SaveDataManager.Load( SaveDataManager.DataListNames.Achievements ) as AchievementsSaveData ?? new AchievementsSaveData();
        data.Raise( type );
        // The counter is saved before the check message is sent; Count loads it from the save
        // data.
        SaveDataManager.Save( SaveDataManager.DataListNames.Achievements, data );

        // SOLO, for example, is in COMBAT_TYPES and sends POST_COMBAT_CHECK, while FRIENDLY_FIRE
        // is not and sends POST_UPDATE_CHECK.
        MessageDispatcher.SendMessage( null, COMBAT_TYPES.Contains( type ) ? AchievementMessages.POST_COMBAT_CHECK : AchievementMessages.POST_UPDATE_CHECK, null, 0.0f );
    }

    private static void OnMapProgress( IMessage message )
    {
        // The region quest and region completion messages carry data, but it is not read here;
        // only the POST_UPDATE_CHECK they trigger matters.
        MessageDispatcher.SendMessage( null, AchievementMessages.POST_UPDATE_CHECK, null, 0.0f );
    }
}
