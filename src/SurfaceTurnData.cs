using System.Collections.Generic;

/// <summary>
/// The surfaces on the board at the end of a turn, by the tile they lie on.
/// </summary>
public class SurfaceTurnData
{
    private Dictionary<RoomTile, Surface> m_tileSurfaces = new Dictionary<RoomTile, Surface>();

    public SurfaceTurnData(List<Surface> surfaces)
    {
        foreach (Surface surface in surfaces)
        {
            m_tileSurfaces[surface.Tile] = surface;
        }
    }

    public ICollection<RoomTile> SurfaceTiles { get { return m_tileSurfaces.Keys; } }

    public Surface TileSurface(RoomTile tile)
    {
        return m_tileSurfaces[tile];
    }
}
