/// <summary>
/// Supplies WQEngagementDeviceData through a method call rather than a property.
/// </summary>
public interface HasEngagementData
{
    WQEngagementDeviceData EngagementData ();
}
