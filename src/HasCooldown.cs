/// <summary>
/// Interface that exposes a Cooldown through a single getter method.
/// </summary>
public interface HasCooldown
{
    Cooldown GetCooldown();
}
