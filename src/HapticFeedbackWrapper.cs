/// <summary>
/// Whether the game's haptic feedback is on: on until the player's stored setting says otherwise.
/// </summary>
public static class HapticFeedbackWrapper
{
    public static bool HapticEnabled { get; set; } = true;
}
