using UnityEngine;

/// <summary>
/// A warrior or an enemy in a dungeon, with the gameplay attributes it fights with.
/// </summary>
public class WQActor : DungeonActor
{
	public enum ActorType
	{
		Player,
		Enemy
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
