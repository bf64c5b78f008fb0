/*
 * Asset holding three string lists: discoverable areas, interest points and regions.
 */
using UnityEngine;

public class MapDisplayDataList : ScriptableObject
{
	#region DataMembers

	public string[] m_discoverableAreas;
	public string[] m_interestPoints;
	public string[] m_regions;

	#endregion
}
