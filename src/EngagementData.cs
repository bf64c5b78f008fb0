/// <summary>
/// Payload of "DUNGEON__ENGAGEMENT_START" and "DUNGEON__ENGAGEMENT_END": who engages and at which
/// targets.
/// </summary>
public class EngagementData
{
    public EngagementData( DungeonActor actor, TargetsData targets )
    {
        Actor = actor;
        Targets = targets;
    }

    public DungeonActor Actor { get; private set; }
    public TargetsData Targets { get; private set; }
}
