using UnityEngine;

/// <summary>
/// The surface sounds controller. AudioController hands it the shared DynamicAudioController.
/// </summary>
public class SurfacesAudioController : MonoBehaviour
{
    private DynamicAudioController m_sounds;

    public void Initialise(DynamicAudioController sounds)
    {
        m_sounds = sounds;
    }
}
