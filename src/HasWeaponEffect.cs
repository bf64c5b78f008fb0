/// <summary>
/// Interface that returns a WeaponEffect from its single method.
/// </summary>
public interface HasWeaponEffect
{
    WeaponEffect GetWeaponEffect();
}
