/*
 * Per-region map settings stored as a ScriptableObject asset, adding zones, discoverable areas,
 * fog of war, camera bounds, a panel and events to the spawnable display data, plus helpers
 * converting between 2D map coordinates and the 3D ground plane.
 */
using UnityEngine;

public class MapRegionData :MapSpawnableDisplayData
{
    public static readonly string LOC_ID_PREFIX = "Map/REGION_";

    [HideInInspector]
    public int[] m_zoneIds;

    public MapDiscoverableAreaData[] m_discoverableAreas;

    public RoomSetReference m_roomSet;

    [Tooltip("Set this to false when we want to hide this region in a build")]
    public bool m_isRegionVisible = true;

    [Tooltip("If unlockable then it has to be purchased from the shop")]
    public bool m_isRegionUnlockable = true;

    [Tooltip("The size of the fog of war area")]
    public int m_fogOfWarSize = 512;
    
    [Tooltip("The center of the fog of war area")]
    public Vector2 m_fogOfWarOffset = Vector2.zero;

    public Vector2 m_cameraBoundaryMin = Vector2.zero;

    public Vector2 m_cameraBoundaryMax = Vector2.one;

    public string m_initialDiscoveralbleArea = string.Empty;

    public string m_initialInterestPoint = string.Empty;

    public MapPlacePanelData m_regionGUIPanelData = new MapPlacePanelData();

    public TravelEventList m_regionEvents = new TravelEventList();

    /// <summary>
    /// Places map (x, y) on the XZ plane with offset as height, so (3, 4) with offset 1 gives (3,
    /// 1, 4).
    /// </summary>
    public static Vector3 UnprojectVector2(Vector2 v2, float offset = 0f)
    {
        return new Vector3(v2.x, offset, v2.y);
    }

    /// <summary>
    /// Inverse of UnprojectVector2 that drops height, so (3, 1, 4) gives (3, 4).
    /// </summary>
    public static Vector2 ProjectVector3(Vector3 v3)
    {
        return new Vector2(v3.x, v3.z);
    }
}
