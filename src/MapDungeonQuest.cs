/// <summary>
/// A dungeon placed on the map: its quest, the point that shows it, the area it stands in and its
/// type.
/// </summary>
public class MapDungeonQuest
{
    public enum eDungeonType
    {
        Generic,
        Region,
        Arena,
        /// <summary>
        /// A dungeon entered from inside another; its loading screens show its own subtitle as the
        /// title.
        /// </summary>
        SUB
    }

    private QuestData m_quest;
    private MapDungeonPointDisplayData m_dungeonDisplay;
    private string m_area;
    private eDungeonType m_dungeonType;

    public MapDungeonQuest( QuestData quest, MapDungeonPointDisplayData dungeonDisplay, string area, eDungeonType dungeonType )
    {
        m_quest = quest;
        m_dungeonDisplay = dungeonDisplay;
        m_area = area;
        m_dungeonType = dungeonType;
    }

    public string Area
    {
        get
        {
            return m_area;
        }
    }

    public MapDungeonPointDisplayData DungeonDisplay
    {
        get
        {
            return m_dungeonDisplay;
        }
    }
}
