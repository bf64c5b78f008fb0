using UnityEngine;

/// <summary>
/// The weapon sounds controller. AudioController hands it the shared DynamicAudioController.
/// </summary>
public class WeaponAudioController : MonoBehaviour
{
    private DynamicAudioController m_sounds;

    public void Initialise(DynamicAudioController sounds)
    {
        m_sounds = sounds;
    }
}
