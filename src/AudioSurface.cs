/*
 * Groups nearby tiles of one surface type into a single sound source. It starts from one surface's
 * tile, which also supplies the Transform. It then absorbs further surfaces whose type matches and
 * whose tile lies within INTEGRATION_DISTANCE of any tile it already holds. On each Refresh it
 * drops tiles that are no longer surfaces of its type, and once every tile is gone, Complete
 * becomes true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------------------
public class AudioSurface {
    private const float INTEGRATION_DISTANCE = 3f;
    private SurfaceTypeData m_surfaceType;
    private RoomTile m_rootTile;
    private List<RoomTile> m_tiles = new List<RoomTile>();

    //-------------------------------------------------------------------------------------------------
    public AudioSurface(Surface surface) {
        m_surfaceType = surface.Type;
        m_rootTile = surface.Tile;
        
        m_tiles.Add(m_rootTile);
    }

    //-------------------------------------------------------------------------------------------------
    public SurfaceTypeData Type {
        get {
            return m_surfaceType;
        }
    }

    //-------------------------------------------------------------------------------------------------
    public Transform Transform {
        get {
            // This stays the first tile's transform even after Refresh removes that tile from the
            // list.
            return m_rootTile.transform;
        }
    }

    //-------------------------------------------------------------------------------------------------
    public bool Complete {
        get {
            // True once Refresh has removed every tile, including the root; a new instance always
            // starts with one tile.
            return m_tiles.Count == 0;
        }
    }

    //-------------------------------------------------------------------------------------------------
    public bool CanBeIntegrated(Surface surface) {
        if (surface.Type == m_surfaceType) {
            // Check that the surface is in a certain distance from the sound transform,
            // in order to avoid SFXs from different steps being played as if they were 
            // just one step. 
            foreach (RoomTile tile in m_tiles) {
                // Distance is measured to every held tile, so a chain can spread past 3 units from
                // the root: tiles at x=0, 2.5 and 5 all join, because 5 is within 3 of 2.5.
                if ((surface.Tile.transform.position - tile.transform.position).magnitude < INTEGRATION_DISTANCE) {
                    return true;
                }
            }
        }
        return false;
    }

    //-------------------------------------------------------------------------------------------------
    public void Integrate(Surface surface) {
        // This checks neither type nor distance; those tests live in CanBeIntegrated.
        if (!m_tiles.Contains(surface.Tile)) {
            m_tiles.Add(surface.Tile);
        }
    }

    //-------------------------------------------------------------------------------------------------
    public void Refresh(SurfaceTurnData turnData) {
        List<RoomTile> toRemove = new List<RoomTile>();

        foreach (RoomTile tile in m_tiles) {
            // A tile is dropped if this turn no longer lists it as a surface or lists it with
            // another type; Contains is tested first, so TileSurface is only asked about listed
            // tiles.
            if (!turnData.SurfaceTiles.Contains(tile) || turnData.TileSurface(tile).Type != m_surfaceType) {
                toRemove.Add(tile);
            }
        }
        // Removal happens in this second pass because removing from m_tiles inside its own foreach
        // would throw InvalidOperationException.
        toRemove.ForEach(tile => { m_tiles.Remove(tile); });
    }
}
