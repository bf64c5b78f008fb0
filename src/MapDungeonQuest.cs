/// <summary>
/// A dungeon placed on the map.
/// </summary>
public class MapDungeonQuest
{
    public enum eDungeonType
    {
        Generic,
        Region,
        Arena,
        SUB
    }
}
