using UnityEngine;

/// <summary>
/// A warrior or an enemy in a dungeon, of one actor class, with the gameplay attributes it fights with.
/// </summary>
public class WQActor : DungeonActor
{
	public enum ActorType
	{
		Player,
		Enemy
	}

	[SerializeField]
	private WQActorClass m_class;

	public WQActorClass Class
	{
		get { return m_class; }
	}

	public WQGameplayAttributes GameplayAttributes
	{
		get
		{
			return m_gameplayAttributes;
		}
	}

	WQGameplayAttributes m_gameplayAttributes = new WQGameplayAttributes();
}
