using System;
using System.Collections.Generic;

/// <summary>
/// The map's save data, kept per save slot: the state of each region.
/// </summary>
[Serializable]
public class MapConfigData : SaveDataBaseObject
{
    private List<MapRegionConfigData> m_regions = new List<MapRegionConfigData>();
    private string m_currentEvent = string.Empty;

    public List<MapRegionConfigData> Regions
    {
        get { return m_regions; }
    }

    /// <summary>
    /// The travel event under way, empty when there is none.
    /// </summary>
    public string CurrentEvent
    {
        get { return m_currentEvent; }
        set { m_currentEvent = value; }
    }
}
