/*
 * Map area data: a zone id, the area's interest points, and hidden candidate spots that random
 * dungeon placement picks from.
 */
using UnityEngine;

public class MapDiscoverableAreaData : MapSpawnableDisplayData
{
	#region DataMembers

	[SerializeField]
	private int m_zoneId;

	public MapInterestPointDisplayData[] m_pointsOfInterest;

	[HideInInspector]
	public Vector3[] m_posibleDungeonLocations;

	#endregion

	public int ZoneId
	{
		get { return m_zoneId;}
		set { m_zoneId = value;}
	}
}
