using System;
using System.Collections.Generic;

/// <summary>
/// The map's save data, kept per save slot: the state of each region.
/// </summary>
[Serializable]
public class MapConfigData : SaveDataBaseObject
{
    private List<MapRegionConfigData> m_regions = new List<MapRegionConfigData>();

    public List<MapRegionConfigData> Regions
    {
        get { return m_regions; }
    }
}
