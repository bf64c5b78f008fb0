/*
 * Map list view for interest-point markers: it places spawned points under a parent named
 * "InterestPoint" and exposes the base's instance list for reading and clearing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRegionDiscoveryManagerView : MapListView
{
    public MapRegionDiscoveryManagerView()
    {
    }

    public List<GameObject> InterestPoints { get { return m_instances; } }

    protected override string ParentName { get { return "InterestPoint"; } }

    public GameObject SpawnInterestPoint(MapInterestPointDisplayData data)
    {
        return SpawnMapPoint(data);
    }

    public void ClearInterestPoints()
    {
        ClearInstancesList();

    }

    public void Destroy()
    {
        ClearInstancesList();
    }
}
