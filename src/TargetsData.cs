using System.Collections.Generic;

/// <summary>
/// The actors an engagement is aimed at.
/// </summary>
public class TargetsData
{
    private List<DungeonActorBoardLocation> m_primaryTargets = new List<DungeonActorBoardLocation>();

    public List<DungeonActorBoardLocation> PrimaryTargets
    {
        get { return m_primaryTargets; }
    }
}
