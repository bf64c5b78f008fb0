using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's saved state: one entry per region.
/// </summary>
[Serializable]
public class MapConfigData
{
    [SerializeField]
    private List<MapRegionConfigData> m_regions = new List<MapRegionConfigData>();

    public List<MapRegionConfigData> Regions
    {
        get
        {
            return m_regions;
        }
    }
}
