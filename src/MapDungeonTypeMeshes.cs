/// <summary>
/// Resources paths of the map meshes that show a dungeon point of each type, open or completed.
/// </summary>
public static class MapDungeonTypeMeshes
{
    public static readonly string RESOURCES_PATH = "Map/Dungeons/";
    public static readonly string COMPLETED_SUFFIX = "_Completed";

    public static string GetRegularMeshPath( MapDungeonQuest.eDungeonType dungeonType )
    {
        return RESOURCES_PATH + dungeonType;
    }

    public static string GetCompletedMeshPath( MapDungeonQuest.eDungeonType dungeonType )
    {
        return RESOURCES_PATH + dungeonType + COMPLETED_SUFFIX;
    }
}
