using UnityEngine;

/// <summary>
/// The music controller. AudioController adds it with the other audio controllers; nothing calls more of it.
/// </summary>
public class MusicController : MonoBehaviour
{
}
