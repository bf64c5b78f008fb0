using System;
using System.Collections.Generic;

/// <summary>
/// The saved state of one map region: its name and its region quests.
/// </summary>
[Serializable]
public class MapRegionConfigData
{
    private string m_regionName;
    private List<MapDungeonQuest> m_regionQuests = new List<MapDungeonQuest>();

    public MapRegionConfigData( string regionName )
    {
        m_regionName = regionName;
    }

    public string RegionName
    {
        get { return m_regionName; }
    }

    public List<MapDungeonQuest> RegionQuests
    {
        get { return m_regionQuests; }
    }
}
