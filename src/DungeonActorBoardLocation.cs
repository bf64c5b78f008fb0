/// <summary>
/// An actor placed on the board; the payload of DUNGEON__ACTOR_PLACED.
/// </summary>
public class DungeonActorBoardLocation
{
    private DungeonActor m_actor;

    public DungeonActorBoardLocation(DungeonActor actor)
    {
        m_actor = actor;
    }

    public DungeonActor Actor { get { return m_actor; } }
}
