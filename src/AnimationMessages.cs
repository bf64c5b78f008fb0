/// <summary>
/// String constants with an ANIM__ prefix, for animation state enter, exit and update.
/// </summary>
public static class AnimationMessages
{
    public const string STATE_ENTER = "ANIM__STATE_ENTER";
    public const string STATE_EXIT = "ANIM__STATE_EXIT";
    public const string STATE_UPDATE = "ANIM__STATE_UPDATE";
}
