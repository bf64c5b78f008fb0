// Stand-in for the haptics package (iOSHapticFeedback): a device. Whether it supports haptic
// feedback is the host's answer (no, unless it says otherwise).
using UnityEngine;

public class iOSHapticFeedback
{
    static iOSHapticFeedback s_instance;

    static iOSHapticFeedback()
    {
        EngineLoop.PackageReset += () => { s_instance = null; DeviceSupportsHaptics = false; };
    }

    /// <summary>The device's answer; the host sets it.</summary>
    public static bool DeviceSupportsHaptics { get; set; }

    public static iOSHapticFeedback Instance { get { return s_instance ?? (s_instance = new iOSHapticFeedback()); } }

    public bool SupportsHapticFeedback() { return DeviceSupportsHaptics; }
}
