/// <summary>
/// Holds string constants valued with a DUNGEON__ prefix, whose names cover selection, hover,
/// placement, actor, turn, engagement and session events. Because they are const, each value is
/// copied into calling code at compile time, so changing one requires rebuilding dependent
/// assemblies. Several values differ from their names: OBJECT_IN_LAYER_SELECTED is
/// DUNGEON__OBJECT_SELECTED, NAV_MAP_CREATED is DUNGEON__NAVIGATION_MAP_CREATED, ACTOR_KNOCKED_DOWN
/// is DUNGEON__KNOCKED_DOWN, and both ATTACK_TARGETS constants use the singular TARGET. Code that
/// compares raw strings must use these values, not the names. Every value here is distinct, so each
/// one maps back to a single constant.
/// </summary>
public static class DungeonMessages
{
    public const string OBJECT_IN_LAYER_SELECTED = "DUNGEON__OBJECT_SELECTED";
    public const string ROOM_TILE_SELECTED = "DUNGEON__ROOM_TILE_SELECTED";
    public const string DESELECTION = "DUNGEON__DESELECTION";

    // Tile movement messages
    public const string MOVE_SELECTION_START = "DUNGEON__MOVE_SELECTION_START";
    public const string MOVE_SELECTION_END = "DUNGEON__MOVE_SELECTION_END";
    public const string MOVE_SELECTION_MOVED = "DUNGEON__MOVE_SELECTION_MOVED";

    public const string UNHANDLED_OBJECT_SELECTED = "DUNGEON__UNHANDLED_OBJECT_SELECTED";

    public const string OBJECT_IN_LAYER_HOVER = "DUNGEON__OBJECT_IN_LAYER_HOVER";
    public const string ROOM_TILE_HOVER = "DUNGEON__ROOM_TILE_HOVER";
    public const string ROOMS_ADDED = "DUNGEON__ROOMS_ADDED";
    public const string PRE_ACTOR_PLACEMENT = "DUNGEON__PRE_ACTOR_PLACEMENT";
    public const string INITIAL_ACTORS_PLACED = "DUNGEON__INITIAL_ACTORS_PLACED";
    public const string ADDITIONAL_ACTORS_PLACED = "DUNGEON__ADDITIONAL_ACTORS_PLACED";
    public const string ACTOR_PLACED = "DUNGEON__ACTOR_PLACED";
    public const string NAV_MAP_CREATED = "DUNGEON__NAVIGATION_MAP_CREATED";
    public const string INITIALISED = "DUNGEON__INITIALISED";
    public const string GAME_BOARD_CREATED = "DUNGEON__GAME_BOARD_CREATED";
    public const string PRE_INITIAL_ROOM_REVEAL = "DUNGEON__PRE_INITIAL_ROOM_REVEAL";
    public const string SAVE_DATA_INITIALISED = "DUNGEON__SAVE_DATA_INITIALISED";
    public const string CAMERA_INITIALISED = "DUNGEON__CAMERA_INITIALISED";
    public const string ACTOR_MOVEMENT_STARTED = "DUNGEON__ACTOR_MOVEMENT_STARTED";
    public const string ACTOR_MOVEMENT_COMPLETE = "DUNGEON__ACTOR_MOVEMENT_COMPLETE";
    public const string ACTOR_REACHED_MOVEMENT_TILE = "DUNGEON__ACTOR_REACHED_MOVEMENT_TILE";
    public const string ACTOR_HEALTH_CHANGED = "DUNGEON__ACTOR_HEALTH_CHANGED";
    public const string ACTOR_HIDDEN = "DUNGEON__ACTOR_HIDDEN";
    public const string ACTOR_SHOWN = "DUNGEON__ACTOR_SHOWN";
    public const string ACTOR_KILLED = "DUNGEON__ACTOR_KILLED";
    public const string ACTOR_KNOCKED_DOWN = "DUNGEON__KNOCKED_DOWN";
    public const string ACTOR_KNOCKED_DOWN_RECOVER = "DUNGEON__ACTOR_KNOCKED_DOWN_RECOVER";
    public const string ACTOR_DESTROYED = "DUNGEON__ACTOR_DESTROYED";
    public const string ACTOR_WEAPON_CHANGED = "DUNGEON__ACTOR_WEAPON_CHANGED";
    public const string ACTOR_OUTFIT_CHANGED = "DUNGEON__ACTOR_OUTFIT_CHANGED";
    public const string ACTOR_DEVICE_ACTIVATED = "DUNGEON__ACTOR_DEVICE_ACTIVATED";
    public const string WARRIOR_SELECTION_REFRESHED = "DUNGEON__WARRIOR_SELECTION_REFRESHED";
    public const string WARRIOR_MOVEMENT_COMPLETE = "DUNGEON__WARRIOR_MOVEMENT_COMPLETE";

    public const string TILE_SELECTION_REFRESHED = "DUNGEON__TILE_SELECTION_REFRESHED";
    public const string ATTACK_TARGETS_SELECTED = "DUNGEON__ATTACK_TARGET_SELECTED";
    public const string ATTACK_TARGETS_DESELECTED = "DUNGEON__ATTACK_TARGET_DESELECTED";

    public const string TURN_STARTED = "DUNGEON__TURN_STARTED";
    public const string TURN_ENDED = "DUNGEON__TURN_ENDED";
    public const string PRE_TURN_STARTED = "DUNGEON__PRE_TURN_STARTED";
    public const string PRE_TURN_ENDED = "DUNGEON__PRE_TURN_ENDED";
    public const string PLAYER_TURN_STATE_CHANGE = "DUNGEON__PLAYER_TURN_STATE_CHANGE";
    public const string GAMEPLAY_START = "DUNGEON__GAMEPLAY_START";
    public const string GAMEPLAY_END = "DUNGEON__GAMEPLAY_END";

    public const string TARGET_MOVEMENT_BEGINNING = "DUNGEON__TARGET_MOVEMENT_BEGINNING";
    public const string ENGAGEMENT_START = "DUNGEON__ENGAGEMENT_START";
    public const string ENGAGEMENT_END = "DUNGEON__ENGAGEMENT_END";
    public const string POST_ENGAGEMENT = "DUNGEON__POST_ENGAGEMENT";
    public const string POST_ENGAGEMENT_AP_CHANGE = "DUNGEON__POST_ENGAGEMENT_AP_CHANGE";
    public const string ENGAGEMENT_CHAIN_COMPLETE = "DUNGEON__ENGAGEMENT_CHAIN_COMPLETE";
    public const string EXIT = "DUNGEON__EXIT";
    public const string END_PLAYER_TURN = "DUNGEON__END_PLAYER_TURN";
    public const string QUIT = "DUNGEON__QUIT";
    public const string RESTART = "DUNGEON__RESTART";
    public const string RESTART_FROM_SAVE = "DUNGEON__RESTART_FROM_SAVE";
    public const string START_QUIT_TO_TITLE = "DUNGEON__START_QUIT_TO_TITLE";
    public const string QUIT_TO_TITLE = "DUNGEON__QUIT_TO_TITLE";
    public const string REGENERATE = "DUNGEON__REGENERATE";
    public const string REVEAL_ROOMS = "DUNGEON__REVEAL_ROOMS";
    public const string TOGGLE_DEBUG_TILES_DISPLAY = "DUNGEON__TOGGLE_DEBUG_TILES_DISPLAY";
    public const string NEXT_DEBUG_TILE_TYPE = "DUNGEON__NEXT_DEBUG_TILE_TYPE";
    public const string END_DUNGEON_WITH_SUCCESS = "DUNGEON__END_DUNGEON_WITH_SUCCESS";
}
