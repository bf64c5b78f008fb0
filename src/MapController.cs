using UnityEngine;

/// <summary>
/// Runs the map, with the map data of the current game.
/// </summary>
public class MapController : MonoBehaviour
{
    public MapConfigData CurrentData { get; set; }
}
