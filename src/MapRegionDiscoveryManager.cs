/*
 * Tracks which discoverable areas of a map region have been found, keeping the fog of war, the
 * region's saved config list and the spawned interest-point markers in step. DiscoverArea records
 * a find and clears its fog, and it spawns a marker only while the controller's current state is
 * this region state. GenerateInitialMasks replays saved discoveries into the fog for every
 * starting region, and SetMaskForRegion respawns markers when a region is shown. Spawned markers
 * are kept in a dictionary keyed by point name, which the lookup methods search and Clear empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRegionDiscoveryManager
{
    private readonly MapController m_controller = null;
    private readonly MapStateRegion m_stateRegion = null;
    private readonly MapRegionDiscoveryManagerView m_discoveryView = new MapRegionDiscoveryManagerView();
    /// <summary>
    /// Maps the name of each area's first point of interest to its spawned marker, and is emptied
    /// together with the view's instances.
    /// </summary>
    private readonly Dictionary<string, GameObject> m_interestPoints = new Dictionary<string, GameObject>();

    public MapRegionDiscoveryManager(MapController controller, MapStateRegion regionState)
    {
        m_controller = controller;
        m_stateRegion = regionState;
    }

    public void DiscoverArea(string areaName)
    {
        bool foundArea = false;
        MapDiscoverableAreaData discoveredAreaData = null;

        // Every area is checked and the loop does not stop at a match, so if names repeat, the
        // last matching area is the one whose marker is spawned.
        var regionData = WQMapData.RegionDataManager.Region(m_stateRegion.ConfigData.RegionName);

        foreach (MapDiscoverableAreaData areaData in regionData.m_discoverableAreas)
        {
            if (areaData.name == areaName)
            {
                discoveredAreaData = areaData;
                Singleton<WQFogOfWarManager>.Instance.DiscoverArea(m_stateRegion.ConfigData.RegionName, areaName, true);
                foundArea = true;
            }
        }

        // When this region is not the controller's current state, the find only updates fog and
        // config, and its marker appears later through SetMaskForRegion.
        if (foundArea && m_controller.CurrentState == m_stateRegion)
        {
            SpawnPointInArea(discoveredAreaData);
            Singleton<WQFogOfWarManager>.Instance.ToggleRegion(m_stateRegion.ConfigData.RegionName);
        }

        // The name is recorded even when no area in the region data matched it, and the Contains
        // check keeps the list free of duplicates.
        if (!m_stateRegion.ConfigData.DiscoveredAreas.Contains(areaName))
        {
            m_stateRegion.ConfigData.DiscoveredAreas.Add(areaName);
        }
    }

    public bool IsAreaDiscovered(string areaName)
    {
        if (m_stateRegion.ConfigData.DiscoveredAreas.Contains(areaName))
            return true;
        else
            return false;
    }

    public void Clear()
    {
        m_discoveryView.ClearInterestPoints();
        m_interestPoints.Clear();
    }

    public void Destroy()
    {
        Clear();
        m_discoveryView.Destroy();
    }

    /// <summary>
    /// Compares squared distances, which keep the same order without square roots: points at
    /// distances 3 and 4 give 9 and 16, so the first wins. Ties keep the earlier entry because the
    /// test is strict, and with no markers the result is null.
    /// </summary>
    public GameObject GetClosestInterestPoint(Vector3 location)
    {
        float minDistance = float.PositiveInfinity;
        GameObject closestPoint = null;
        foreach (KeyValuePair<string, GameObject> pair in m_interestPoints)
        {
            Vector3 delta = pair.Value.transform.position - location;
            if (delta.sqrMagnitude < minDistance)
            {
                minDistance = delta.sqrMagnitude;
                closestPoint = pair.Value;
            }
        }
        return closestPoint;
    }

    /// <summary>
    /// Scans every pair for a key match and returns null when the name is absent.
    /// </summary>
    public GameObject GetInterestPointByName(string pointName)
    {
        foreach (KeyValuePair<string, GameObject> pair in m_interestPoints)
        {
            if (pair.Key == pointName)
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// No markers are spawned here, only fog; a region without saved config gets one built from
    /// resources before its areas are checked.
    /// </summary>
    public void GenerateInitialMasks(List<MapRegionData> initRegions, MapConfigData currentData)
    {
        foreach (MapRegionData r in initRegions)
        {
            MapRegionConfigData savedData = GetRegionData(currentData, r.name);
            if (savedData == null)
            {
                // initialize this region private savedData
                savedData = m_stateRegion.InitializeFromResources(r);
            }

            foreach (MapDiscoverableAreaData discoveredarea in r.m_discoverableAreas)
            {
                if (savedData.DiscoveredAreas.Contains(discoveredarea.name))
                {
                    Singleton<WQFogOfWarManager>.Instance.DiscoverArea(r.name, discoveredarea.name, false);
                }
            }
        }

        // Sets the region that we are currently in to have its fow strength to be zero.
        Singleton<WQFogOfWarManager>.Instance.ToggleRegion(currentData.CurrentRegion);
        // Needed to wipe drawn fow from the initial cast spot and spread it to neighboring regions.
        Singleton<WQFogOfWarManager>.Instance.ForceRecalculateFoW();
    }

    /// <summary>
    /// Returns the first saved config whose RegionName matches, or null if none does.
    /// </summary>
    public MapRegionConfigData GetRegionData(MapConfigData currentData, string regionName)
    {
        foreach (MapRegionConfigData savedData in currentData.Regions)
        {
            if (savedData.RegionName == regionName)
            {
                return savedData;
            }
        }
        return null;
    }

    public void SetMaskForRegion(string regionName)
    {
        // If the lookup yields null, no markers are respawned but the region is still toggled
        // below.
        MapRegionData region = WQMapData.RegionDataManager.Region(regionName);

        if (region != null)
        {
            // Restore previously placed pings
            foreach (MapDiscoverableAreaData discoveredarea in region.m_discoverableAreas)
            {
                // Discovery is read from this state's own config, whatever region name was passed
                // in.
                if (m_stateRegion.ConfigData.DiscoveredAreas.Contains(discoveredarea.name))
                {
                    SpawnPointInArea(discoveredarea);
                }
            }
        }

        // This will override any need to call DiscoverArea
        Singleton<WQFogOfWarManager>.Instance.ToggleRegion(regionName);
    }

    /// <summary>
    /// Only the first point of interest is spawned, so the area needs at least one. A repeated name
    /// replaces the dictionary entry with the new object, while the older object stays in the
    /// view's list.
    /// </summary>
    private void SpawnPointInArea(MapDiscoverableAreaData areaData)
    {
        GameObject interestpoint = m_discoveryView.SpawnInterestPoint(areaData.m_pointsOfInterest[0]);
        if (m_interestPoints.ContainsKey(areaData.m_pointsOfInterest[0].name))
        {
            Debug.LogWarning($"Interest point override from gameObject value = {m_interestPoints[areaData.m_pointsOfInterest[0].name]} to {interestpoint}");
            m_interestPoints[areaData.m_pointsOfInterest[0].name] = interestpoint;
        }
        else
        {
            m_interestPoints.Add(areaData.m_pointsOfInterest[0].name, interestpoint);
        }
    }
}
