using UnityEngine;

/// <summary>
/// A tile of a dungeon room.
/// </summary>
public class RoomTile : MonoBehaviour
{
}
