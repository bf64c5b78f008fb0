/*
 * Asset, creatable from the editor menu, holding a list of marker prefabs; Markers returns the
 * list itself, so callers can change its contents.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "POI_Markers", menuName = "Alvivik/POI_Markers", order = -1)]
public class MapInterestPointMarkers : BaseScriptableObject
{
	#region Dataembers

	[SerializeField]
	private List<GameObject> m_markers = new List<GameObject>();

	#endregion

	#region Properties

	public List<GameObject> Markers
	{
		get { return m_markers; }
	}
	#endregion
}
