using System;

/// <summary>
/// A dungeon placed on the map: the area it lies in and the point that shows it.
/// </summary>
[Serializable]
public class MapDungeonQuest
{
    public enum eDungeonType
    {
        Generic,
        Region,
        Arena,
        SUB
    }

    private string m_area;
    private MapDungeonPointDisplayData m_dungeonDisplay;

    public MapDungeonQuest( MapDungeonPointDisplayData dungeonDisplay, string area )
    {
        m_dungeonDisplay = dungeonDisplay;
        m_area = area;
    }

    public string Area
    {
        get { return m_area; }
    }

    public MapDungeonPointDisplayData DungeonDisplay
    {
        get { return m_dungeonDisplay; }
    }
}
