using UnityEngine;

/// <summary>
/// The status effect sounds controller. AudioController hands it the shared DynamicAudioController.
/// </summary>
public class StatusEffectsAudioController : MonoBehaviour
{
    private DynamicAudioController m_sounds;

    public void Initialise(DynamicAudioController sounds)
    {
        m_sounds = sounds;
    }
}
