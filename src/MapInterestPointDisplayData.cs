/*
 * Display data for an interest point: its animated prefab, the region quest tied to it, where that
 * quest's dungeon stands, dungeon-free radii, and the side panel and location data.
 * AddRegionDungeon spawns the quest dungeon at m_questDungeonTransform.Position and copies
 * m_quest.Data. The next-quest lookup reads the quest key of an area's first point.
 */
using System;
using UnityEngine;

public class MapInterestPointDisplayData : MapSpawnableDisplayData
{
	public static readonly String LOC_ID_PREFIX = "Map/IP_";

	#region DataMembers

	[Tooltip("The already configured prefab for the interest point, should contain m_lights, markers and the animation script properly configured")]
	public AnimatedPOIReference m_animatedPrefab;
	[Tooltip("The region quest assigned to this point")]
	public RegionQuestDataScriptable m_quest;
	[Tooltip("A radius around the center of the object where the dungeons will not spawn")]
	public int m_dungeonFreeRadius = 10;
	[Tooltip("The transform of the region quest")]
	public SerializableTransform m_questDungeonTransform = new SerializableTransform();
	[Tooltip("A radius around the center of the region quest where the dungeons will not spawn")]
	public int m_questDungeonFreeRadius = 10;

	[Tooltip("The information that will be displayed in the right side panel")]
	public MapPlacePanelData m_interestPointGUIData = new MapPlacePanelData();
	[Tooltip("The information about shops, temples...")]
	public InterestPointLocationData m_interestPointLocations = new InterestPointLocationData();

	#endregion
}
