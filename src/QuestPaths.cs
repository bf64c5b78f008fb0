/// <summary>
/// Resources paths used by quests.
/// </summary>
public class QuestPaths
{
    /// <summary>
    /// The picture of loading screens that have none of their own.
    /// </summary>
    public static readonly string FAIL_LOADING_TEXTURE_RESOURCE = "Quests/FailLoadingScreen";
}
