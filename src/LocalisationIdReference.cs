using System;

/// <summary>
/// A localisation term id, serialized so it can be picked in the inspector.
/// </summary>
[Serializable]
public class LocalisationIdReference
{
}
