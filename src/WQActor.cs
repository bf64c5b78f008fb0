using UnityEngine;

/// <summary>
/// A warrior or an enemy of the game on the dungeon board.
/// </summary>
public class WQActor : DungeonActor
{
    public enum ActorType
    {
        Player,
        Enemy
    }

    [SerializeField]
    private ActorType m_actorType;

    [SerializeField]
    private WQActorClass m_class;

    private WQGameplayAttributes m_gameplayAttributes = new WQGameplayAttributes();

    public ActorType WQActorType
    {
        get { return m_actorType; }
    }

    public WQActorClass Class
    {
        get { return m_class; }
    }

    public WQGameplayAttributes GameplayAttributes
    {
        get { return m_gameplayAttributes; }
    }
}
