/// <summary>
/// The actor that was killed; the payload of DUNGEON__ACTOR_KILLED.
/// </summary>
public class DungeonActorKilledData
{
    private DungeonActor m_actor;

    public DungeonActorKilledData(DungeonActor actor)
    {
        m_actor = actor;
    }

    public DungeonActor Actor { get { return m_actor; } }
}
