using UnityEngine;
using FullInspector;

/// <summary>
/// A class of actor (knight, archer, ...): its portrait in the menus and the sound groups its actors
/// die and step with.
/// </summary>
public class WQActorClass : BaseScriptableObject
{
	[SerializeField]
	private Sprite m_uiSprite;

	[SerializeField]
	private DeathSoundGroupReference m_deathSoundGroup = new DeathSoundGroupReference();

	[SerializeField]
	private FootStepSoundGroupReference m_footstepSoundGroup = new FootStepSoundGroupReference();

	public Sprite UiSprite
	{
		get { return m_uiSprite; }
	}

	public string DeathSoundGroup
	{
		get { return m_deathSoundGroup.SoundGroup; }
	}

	public string FootstepSoundGroup
	{
		get { return m_footstepSoundGroup.SoundGroup; }
	}
}
