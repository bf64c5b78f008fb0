/// <summary>
/// Holds string constants, nearly all valued with a GAMEPLAY__ prefix. DUNGEON_RESULT is
/// GAMEPLAY_DUNGEON_RESULT, with one underscore, so a match on the GAMEPLAY__ prefix does not catch
/// it. Some values differ from their names: ACTOR_COMBAT_RESULT is GAMEPLAY__COMBAT_RESULT and
/// SURFACE_TURN_ENDED is GAMEPLAY__SURFACE_TURN_DATA, so raw-string comparisons must use the
/// values. As const fields, the values are copied into callers at compile time, and editing one
/// requires rebuilding dependent assemblies. Each value is distinct within the class.
/// </summary>
public static class GameplayMessages
{
    public const string ACTION_POINTS_CHANGED = "GAMEPLAY__ACTION_POINTS_CHANGED";
    public const string ACTOR_COMBAT_RESULT = "GAMEPLAY__COMBAT_RESULT";
    public const string ACTOR_FOOTSTEP = "GAMEPLAY__ACTOR_FOOTSTEP";
    public const string SURFACE_TARGETED = "GAMEPLAY__SURFACE_TARGETED";
    public const string SURFACE_EFFECT_APPLIED = "GAMEPLAY__SURFACE_EFFECT_APPLIED";
    public const string SURFACE_TURN_ENDED = "GAMEPLAY__SURFACE_TURN_DATA";

    public const string STATUS_EFFECT_NULLIFIED = "GAMEPLAY__STATUS_EFFECT_NULLIFIED";

    public const string ACTOR_STEPPED_ON_TILE_WITH_SURFACE = "GAMEPLAY__ACTOR_STEPPED_ON_TILE_WITH_SURFACE";
    public const string ATTRIBUTE_MODIFIER_APPLIED = "GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED";

    public const string WEAPON_AUDIO_EVENT_CREATED = "GAMEPLAY__WEAPON_AUDIO_EVENT_CREATED";
    public const string WEAPON_AUDIO_EVENT_TRIGGERED = "GAMEPLAY__WEAPON_AUDIO_EVENT_TRIGGERED";


    public const string DUNGEON_QUEST_TO_MAP = "GAMEPLAY__DUNGEON_QUEST_TO_MAP";
    public const string DUNGEON_EVENT_TO_MAP = "GAMEPLAY__DUNGEON_EVENT_TO_MAP";
    public const string TITLE_TO_MAP = "GAMEPLAY__TITLE_TO_MAP";
    public const string ACTORS_AND_ITEMS_LOADED = "GAMEPLAY__ACTORS_AND_ITEMS_LOADED";



    public const string DUNGEON_RESULT = "GAMEPLAY_DUNGEON_RESULT";

    public const string STATUS_EFFECT_STARTED = "GAMEPLAY__STATUS_EFFECT_STARTED";
    public const string STATUS_EFFECT_ENDED = "GAMEPLAY__STATUS_EFFECT_ENDED";
    public const string DUNGEON_SAVE_POINT = "GAMEPLAY__DUNGEON_SAVE_POINT";
    public const string PRE_DUNGEON_SAVE_POINT = "GAMEPLAY__PRE_DUNGEON_SAVE_POINT";
    public const string SAVE_TUTORIAL_PROGRESS = "GAMEPLAY__SAVE_TUTORIAL_PROGRESS";

    public const string DUNGEON_EVENTS_INITIALISED = "GAMEPLAY__DUNGEON_EVENTS_INITIALISED";

    public const string ARENA_WAVES_INITIALISED = "GAMEPLAY__ARENA_WAVES_INITIALISED";

    public const string CHARGE_COLLISION = "GAMEPLAY__CHARGE_COLLISION";



    public const string HEAL_HEALTH_AND_INJURIES = "GAMEPLAY__HEAL_HEALTH_AND_INJURIES";

    public const string ON_RECOVER_SAVED_DUNGEON = "GAMEPLAY__ON_RECOVER_SAVED_DUNGEON";
}
