using System;

/// <summary>
/// Names the set of rooms a region's dungeons are built from.
/// </summary>
[Serializable]
public class RoomSetReference
{
}
