/// <summary>
/// Message types of the achievements and game services.
/// </summary>
public static class AchievementMessages
{
    /// <summary>Opens the service's achievements screen.</summary>
    public const string SHOW_ACHIEVEMENTS = "ACHIEVEMENTS__SHOW";
    /// <summary>Resets the player's achievements in the service.</summary>
    public const string RESET_ACHIEVEMENTS = "ACHIEVEMENTS__RESET";
    /// <summary>Each achievement registered on it checks and submits its progress.</summary>
    public const string POST_UPDATE_CHECK = "ACHIEVEMENTS__POST_UPDATE_CHECK";
    /// <summary>As POST_UPDATE_CHECK, for the achievements earned in combat.</summary>
    public const string POST_COMBAT_CHECK = "ACHIEVEMENTS__POST_COMBAT_CHECK";
    /// <summary>Sent once the game services have signed in, or given up signing in.</summary>
    public const string GAME_SERVICES_READY = "ACHIEVEMENTS__GAME_SERVICES_READY";
    /// <summary>Progress in one AchievementsLogic.AchievementTypes (an IntValue).</summary>
    public const string UPDATE_COMBAT_ACHIEVEMENT = "ACHIEVEMENTS__UPDATE_COMBAT_ACHIEVEMENT";
    /// <summary>A region quest was completed (its MapDungeonQuest).</summary>
    public const string REGION_QUEST_ACHIEVEMENT = "ACHIEVEMENTS__REGION_QUEST";
    /// <summary>A region's last quest was completed (a RegionCompleteAchievementData).</summary>
    public const string COMPLETE_REGION = "ACHIEVEMENTS__COMPLETE_REGION";
}
