using System;

public class ObjectTargetsData : TargetsData
{
    public ObjectTargetsData() : base() { }

    public override RoomTile AttackTileOrigin { get { return m_attackerTile; } }

    public void Reset(DungeonGameBoard board, DungeonActor attacker, int range, bool includeWielder, Func<UnityEngine.GameObject, DungeonGameBoard, int, bool> canAttack, EngagementDevice.EngagementGroup group, EngagementDevice.EngagementEffect effect)
    {
        // The base reset comes first, so m_attackerTile is set before the range area uses it.
        Reset(attacker, group, effect, range, board);

        board.GenerateRevealedTileAreaIncludingOutside(m_attackerTile, range, m_rangeTiles);
        // includeWielder decides whether the attacker itself may be a target. canAttack also gets
        // the board and range.
        board.GeneratePotentialAttackTargets(attacker, range, includeWielder, m_targetBuffer, canAttack);

        RefreshTargetsList(m_targetBuffer, m_possible);
    }

    public override void SelectTarget(RoomTile tile, DungeonGameBoard board)
    {
        // tile... shouldn't really need to change this case
        Clear();
    }
    public override void SelectTarget(DungeonActor actor, DungeonGameBoard board)
    {
        // actor... ignore primary->secondary switch as an actor inherently isn't on multiple tiles (we're just selecting the 'thing' and the primary is same as secondaries)
        m_primary.Clear();
        // A null actor, or one that is not in the possible targets, leaves no primary at all.
        if (actor != null)
        {
            ActorTarget target = AllPossibleTargets.Find((entry) => { return entry.Actor == actor; });
            if (target != null)
            {
                // The target's own tile is the key, so one actor fills exactly one primary entry.
                m_primary.Add(target.Tile, target);
            }
        }
    }
}
