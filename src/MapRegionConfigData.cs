using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved state of one map region: its name and the region quests placed in it.
/// </summary>
[Serializable]
public class MapRegionConfigData
{
    [SerializeField]
    private string m_regionName = string.Empty;

    [SerializeField]
    private List<MapDungeonQuest> m_regionQuests = new List<MapDungeonQuest>();

    public string RegionName
    {
        get
        {
            return m_regionName;
        }
    }

    public List<MapDungeonQuest> RegionQuests
    {
        get
        {
            return m_regionQuests;
        }
    }
}
