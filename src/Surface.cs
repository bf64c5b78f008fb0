/// <summary>
/// A surface of one type lying on one tile.
/// </summary>
public class Surface
{
    private SurfaceTypeData m_type;
    private RoomTile m_tile;

    public Surface(SurfaceTypeData type, RoomTile tile)
    {
        m_type = type;
        m_tile = tile;
    }

    public SurfaceTypeData Type { get { return m_type; } }
    public RoomTile Tile { get { return m_tile; } }
}
