/*
 * Shows region meshes on the world map and tracks one selected region. Spawning plays an intro
 * animation from the mesh's own height. Clearing plays an exit animation that is handed
 * ClearInstancesList as its callback. Selection toggles a RegionSelectedEffect by mesh name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapWorldView : MapListView
{
	#region DataMembers

	GameObject m_selectedRegion;

	#endregion

	#region Properties

	protected override string ParentName
	{
		get { return "Regions"; }
	}

	public List<GameObject> RegionMeshes
	{
		get { return m_instances; }
	}

	#endregion

	#region Methods

	public GameObject SpawnRegionMesh (MapRegionData data)
	{
		GameObject region = SpawnMapPoint(data);
		CursorSpawnEffect effect = region.GetComponent<CursorSpawnEffect>();

		effect.AnimationIn.InitialValue = region.transform.position.y;
		effect.AnimationOut.InitialValue = region.transform.position.y;

		effect.AnimationIn.StartEffect(region.transform);

		return region;
	}

	public void ClearRegionMeshes ()
	{
		// The selection is dropped at once, before the exit animations run.
		m_selectedRegion = null;

		foreach (GameObject mesh in RegionMeshes)
		{
			CursorSpawnEffect effect = mesh.GetComponent<CursorSpawnEffect>();
			effect.AnimationOut.StartEffect(mesh.transform, ClearInstancesList);
		}
	} 

	public void SetRegionSelected (string regionName)
	{
		// With no meshes the call does nothing and leaves any earlier selection in place; a name
		// that matches no mesh leaves nothing selected.
		if (RegionMeshes.Count > 0)
		{
			// Clean up previous selected region
			if (m_selectedRegion != null)
			{
				m_selectedRegion.GetComponent<RegionSelectedEffect>().StopEffect();
				m_selectedRegion = null;
			}

			// Find new region by name
			foreach (GameObject regionMesh in RegionMeshes)
			{
				// The first mesh whose name matches wins.
				if (regionMesh.name == regionName)
				{
					m_selectedRegion = regionMesh;

					RegionSelectedEffect regionSelected = m_selectedRegion.GetComponent<RegionSelectedEffect>();
					regionSelected.StartEffect();
					break;
				}
			}
		}
	} 
	
	public string GetRegionSelected ()
	{
		if (m_selectedRegion != null)
		{
			return m_selectedRegion.name;
		}

		// Returns an empty string, not null, when nothing is selected.
		return string.Empty;
	} 

	#endregion
}
