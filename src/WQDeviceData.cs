using FullInspector;

/// <summary>
/// A device a warrior can carry: an outfit, a weapon, a skill or an item.
/// </summary>
public class WQDeviceData : BaseScriptableObject
{
}
