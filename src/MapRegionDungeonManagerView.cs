/*
 * Map list view for dungeon markers: it spawns points under a parent named "Dungeons" and can
 * remove a single dungeon from its instance list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRegionDungeonManagerView : MapListView
{
    public MapRegionDungeonManagerView()
    {
    }

    public List<GameObject> Dungeons { get { return m_instances; } }

    protected override string ParentName { get { return "Dungeons"; } }

    public GameObject SpawnDungeonPoint(MapDungeonPointDisplayData data)
    {
        // The mesh is loaded from Resources only for the spawn call and cleared right after, so
        // the display data does not keep holding it.
        data.TemplateMesh = Resources.Load<GameObject>(data.TemplateMeshPath);
        var ret = SpawnMapPoint(data);
        data.TemplateMesh = null;
        return ret;
    }

    public void ClearDungeonPoints()
    {
        ClearInstancesList();
    }

    public void RemoveDungeon(GameObject objToRemove)
    {
        // Objects not in the list are left untouched; listed ones are removed before being
        // destroyed, so the list never holds a destroyed entry.
        if (Dungeons.Contains(objToRemove))
        {
            Dungeons.Remove(objToRemove);
            Object.Destroy(objToRemove);
        }
    }

}
