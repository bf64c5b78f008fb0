using System;

/// <summary>
/// The travel events that can happen in a region.
/// </summary>
[Serializable]
public class TravelEventList
{
}
