using FullInspector;

/// <summary>
/// The shop's economy settings that every purchasable device is made with.
/// </summary>
public class WQDeviceEconomyData : BaseScriptableObject
{
}
