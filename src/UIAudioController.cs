using UnityEngine;

/// <summary>
/// The interface sounds controller. AudioController adds it with the other audio controllers; nothing calls
/// more of it.
/// </summary>
public class UIAudioController : MonoBehaviour
{
}
