using UnityEngine;

/// <summary>
/// An actor on the dungeon board.
/// </summary>
public class DungeonActor : MonoBehaviour
{
}
