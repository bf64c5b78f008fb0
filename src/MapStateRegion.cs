/// <summary>
/// The map's region state, run by the map controller.
/// </summary>
public class MapStateRegion
{
    public MapController Controller { get; private set; }

    public MapStateRegion( MapController controller )
    {
        Controller = controller;
    }
}
