using UnityEngine;

/// <summary>
/// A kind of surface a tile can hold.
/// </summary>
public class SurfaceTypeData : ScriptableObject
{
}
