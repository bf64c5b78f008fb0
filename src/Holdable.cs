/// <summary>
/// Supplies WQHoldableDeviceData through a method call rather than a property.
/// </summary>
public interface Holdable
{
    WQHoldableDeviceData HoldableData();
}
