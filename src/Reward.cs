/// <summary>
/// A reward an arena wave gives.
/// </summary>
public class Reward
{
}
