/*
 * Maps each achievement to its game-service id, loading the pairs from a text resource the first
 * time an id is asked for. Ids builds and caches the dictionary, GetAchievementId looks up one
 * type, and HasValidData checks that no type is left without an id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's achievements and their ids in the game service, read from the "AchievementsIds" text
/// resource (one "TYPE=service id" a line).
/// </summary>
public static class AchievementsIds
{
    public enum ACHIEVEMENT_TYPE
    {
        BEASTMAN_KILLER, SOLO, DOWN_IN_ONE, TROLL_SLAYER, DOCTOR, TANK,
        HEROIC, LEGENDARY, WITH_LUCK, KEEP_GOING, COMPULSIVE_SHOPPER, I_AM_NOT_DRUNK,
        TRAVELLER, AN_INTERESTING_JOURNEY, WHERE_IS_THE_DOCTOR, PRIEST, ON_THE_ROCKS, SUNDAY_ROAST,
        FLOOR_IS_LAVA, GOLD_FEVER, DOPPLEGANGERS, MIDDENLAND, REIKLAND, CHICKEN,
        BEFORE_YOU_CAN_SEE_ME, FRIENDLY_FIRE, MD_00, MD_01, MD_02, MD_03,
        MD_04, MD_05, MD_06, MD_07, MD_08, MD_09,
        RK_01, RK_02, RK_03, RK_04, RK_05, RK_06,
        RK_07, RK_08, RK_09, RK_10, TB_01, TB_02,
        TB_03, TB_04, TB_05, TB_06, TB_07, TALABECLAND
    }

    private const string IDS_RESOURCE = "AchievementsIds";

    /// <summary>
    /// Null until the first lookup; after that it is kept, even when the resource was missing and
    /// the dictionary is empty.
    /// </summary>
    private static Dictionary<ACHIEVEMENT_TYPE, string> s_ids;

    /// <summary>
    /// True when every achievement has a service id.
    /// </summary>
    public static bool HasValidData()
    {
        foreach( ACHIEVEMENT_TYPE type in Enum.GetValues( typeof( ACHIEVEMENT_TYPE ) ) )
        {
            if( string.IsNullOrEmpty( GetAchievementId( type ) ) )
            {
                return false;
            }
        }
        return true;
    }

    public static string GetAchievementId( ACHIEVEMENT_TYPE type )
    {
        string id;
        return Ids().TryGetValue( type, out id ) ? id : null;
    }

    private static Dictionary<ACHIEVEMENT_TYPE, string> Ids()
    {
        if( s_ids == null )
        {
            s_ids = new Dictionary<ACHIEVEMENT_TYPE, string>();
            TextAsset data = Resources.Load<TextAsset>( IDS_RESOURCE );
            if( data != null )
            {
                // Each line is trimmed first, so a Windows line ending does not end up in the id;
                // a line such as "SOLO = abc" gives SOLO the id abc.
                foreach( string line in data.text.Split( '\n' ) )
                {
                    // Lines without exactly one '=', and names outside the enum, are skipped; a
                    // later line for a type overwrites an earlier one.
                    string[] pair = line.Trim().Split( '=' );
                    ACHIEVEMENT_TYPE type;
                    if( pair.Length == 2 && Enum.TryParse( pair[ 0 ].Trim(), out type ) )
                    {
                        s_ids[ type ] = pair[ 1 ].Trim();
                    }
                }
            }
        }
        return s_ids;
    }
}
