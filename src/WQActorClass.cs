using UnityEngine;

/// <summary>
/// The data an actor class shares, such as the sound groups its actors die and step with.
/// </summary>
public class WQActorClass : ScriptableObject
{
    [SerializeField] private DeathSoundGroupReference m_deathSoundGroup = new DeathSoundGroupReference();
    [SerializeField] private FootStepSoundGroupReference m_footstepSoundGroup = new FootStepSoundGroupReference();

    public string DeathSoundGroup { get { return m_deathSoundGroup.SoundGroup; } }
    public string FootstepSoundGroup { get { return m_footstepSoundGroup.SoundGroup; } }
}
