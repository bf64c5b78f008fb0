using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveableTargetsData : TargetsData
{
    private List<RoomTile> m_additionalTileBuffer = new List<RoomTile>(128);
    private ActorTargetBuffer m_additionalTargetBuffer = new ActorTargetBuffer(128);

    private RoomTile m_moveStartCentre;

    private List<RoomTile> m_moveLocations;

    public MoveableTargetsData() : base() { }

    public override RoomTile AttackTileOrigin { get { return m_moveStartCentre; } }

    /// <summary>
    /// A tile outside both primary and secondary drops every option. A hit keeps the targets but
    /// forgets the move tiles and the possible list.
    /// </summary>
    public override void SelectTarget(RoomTile tile, DungeonGameBoard board)
    {
        // this needs to be the same as the complete or not action (clearing your options if you're wrong)
        if (!m_primary.ContainsKey(tile) && !m_secondary.ContainsKey(tile))
            Clear();
        else // you've definitely chosen the continue action
        {
            m_moveLocations.Clear();
            m_possible.Clear();
        }
    }

    public override void SelectTarget(DungeonActor actor, DungeonGameBoard board)
    {
        // The actor case is routed through its board tile, so both overloads follow the same
        // primary/secondary rule.
        SelectTarget(board.ActorLocation(actor), board);
    }

    public void Reset(DungeonGameBoard board, DungeonActor attacker, int range, List<RoomTile> movelocations, int areaDimension, Func<GameObject, bool> canAttack, EngagementDevice.EngagementGroup group, EngagementDevice.EngagementEffect effect)
    {
        // The list is kept by reference rather than copied, so later changes by the caller show up
        // here too.
        m_moveLocations = movelocations;

        // The base reset comes first; the range and attack areas below are built on the state it
        // sets.
        Reset(attacker, group, effect, range, board);

        // refresh the tiles we can move to
        m_moveStartCentre = board.ActorLocation(attacker);
        // Range and origin are measured from the attacker's tile before any move, and this becomes
        // the AttackTileOrigin.
        board.GenerateRevealedTileAreaIncludingOutside(m_moveStartCentre, range, m_rangeTiles);

        // and the targets of the around-tiles (an area on the move-board), but also every move tile
        board.GenerateAttackArea(attacker, areaDimension, m_targetBuffer);

        // set possible and primary and secondary from them
        RefreshAreaTargets(board, attacker, m_moveLocations, canAttack);
    }

    public void MoveEnd(DungeonGameBoard board, DungeonActor attacker, int areaDimension, Func<GameObject, bool> canAttack, DungeonMoveSelectionData moveData)
    {
        // move the data with our move in the game board
        m_moveStartCentre = Move(board, attacker, areaDimension, canAttack, moveData);
    }

    /// <summary>
    /// With no move tiles, or no closest tile found, the data stays as it is and the old centre is
    /// returned.
    /// </summary>
    public RoomTile Move(DungeonGameBoard board, DungeonActor attacker, int areaDimension, Func<GameObject, bool> canAttack, DungeonMoveSelectionData moveData)
    {
        // then we have to pick the closest one of those to the final position of the piece
        if (m_moveLocations.Count > 0)
        {
            Vector3 difference = moveData.CurrentPosition - moveData.StartPosition;
            // The drag offset is added to the start centre, not to the actor, so the result stays
            // correct while the piece is held mid-move.
            Vector3 finalpos = m_moveStartCentre.transform.position + difference;
            RoomTile final = RoomTileUtility.ClosestTile(finalpos, m_moveLocations);
            if (final != null)
            {
                // reset, move, and reselect
                Clear();
                board.GenerateAttackArea(final, areaDimension, m_targetBuffer);
                RefreshAreaTargets(board, attacker, m_moveLocations, canAttack);
                return final;
            }
        }

        return m_moveStartCentre;
    }

    // process buffer into a targets list, then append any more tiles..?
    private void RefreshAreaTargets(DungeonGameBoard board, DungeonActor attacker, List<RoomTile> moveLocations, Func<GameObject, bool> canAttack)
    {
        // Blocked actors are invalidated before primaries and secondaries are built, so they never
        // create secondaries.
        InvalidateBufferTargetsThatCannotBeAttacked(m_targetBuffer, canAttack);
        ProcessTargetBuffer(m_targetBuffer, m_primary, m_secondary);
        RefreshMoveArea(moveLocations, board, attacker);
    }

    private void RefreshMoveArea(List<RoomTile> moveLocations, DungeonGameBoard board, DungeonActor attacker)
    {
        m_additionalTileBuffer.Clear();
        foreach (RoomTile t in moveLocations)
        {
            TryAddTileToBuffer(t, m_additionalTileBuffer);

            // The one-tile ring around each move tile adds reachable neighbours.
            // TryAddTileToBuffer drops duplicates from overlapping rings.
            board.GenerateRevealedTileArea(t, 1, m_tileBuffer);
            foreach (RoomTile t2 in m_tileBuffer)
                TryAddTileToBuffer(t2, m_additionalTileBuffer);
        }

        board.TilesToActorTargets(attacker, m_additionalTileBuffer, m_additionalTargetBuffer);
        RefreshTargetsList(m_additionalTargetBuffer, m_possible);
    }

    private void TryAddTileToBuffer(RoomTile tile, List<RoomTile> buffer)
    {
        // List.Contains is a linear scan, so the cost grows with tile count times buffer size.
        if (!buffer.Contains(tile))
            buffer.Add(tile);
    }

    // if an actor can't be attacked, at a location it would be moved to, remove it from the target buffer so we don't generate any secondaries that we're going to move through anyhow
    private void InvalidateBufferTargetsThatCannotBeAttacked(ActorTargetBuffer buffer, System.Func<GameObject, bool> canAttack)
    {
        for (int i = 0; i < buffer.Count; ++i)
        {
            ActorTarget target = buffer[i];
            // Empty targets are skipped; canAttack is only asked about actual actors.
            if (target.Actor != null && canAttack.Invoke(target.Actor.gameObject) == false)
            {
                target.InvalidateActor();
            }
        }
    }
}
