using System;

/// <summary>
/// Names a warrior class asset.
/// </summary>
[Serializable]
public class WarriorClassReference
{
}
