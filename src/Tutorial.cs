/// <summary>
/// Concept lists the tutorial topics. NumConcepts equals their count (19), and None shares that
/// value, so it sits past the last real concept.
/// </summary>
public class Tutorial
{
    public enum Concept
    {
        SelectWarrior,
        ActionPoints,
        StandardWeapon,
        Healing,
        DamageTypes,
        WeaponSwap,
        AreaWeapon,
        Fire,
        Disease,
        Ice,
        Camera,
        MapTravel,
        Quest,
        Shops,
        TrainingGrounds,
        DeviceEquip,
        ExitTiles,
        KnockedDown,
        DeathBlow,

        NumConcepts,
        None = NumConcepts
    }
}
