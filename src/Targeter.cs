/*
 * Abstract base for targeting logic tied to one engagement device and one TargetsData object, both
 * set by the constructor. Subclasses build and refresh that data from board, actor or tile
 * selections, and answer whether an actor or tile is targeted or a potential target. The three
 * movement hooks do nothing unless a subclass overrides them. Group filtering compares an object's
 * layer with the wielder's layer.
 */
using UnityEngine;

public abstract class Targeter
{
    protected EngagementDevice m_engagementDevice;

    protected TargetsData m_targetsData;

    public Targeter(EngagementDevice engagementDevice, TargetsData targetsData)
    {
        m_engagementDevice = engagementDevice;
        m_targetsData = targetsData;
    }

    public TargetsData Data { get { return m_targetsData; } }

    public abstract void InitialiseTargetsData(DungeonGameBoard board, bool chainedEngagement);
    public abstract void RefreshTargetsData(DungeonActor actor, DungeonGameBoard board);
    public abstract void RefreshTargetsData(RoomTile tile, DungeonGameBoard board);

    public virtual void RefreshTargetsDataMovementStarted(DungeonGameBoard board, DungeonMoveSelectionData moveData) { }
    public virtual void RefreshTargetsDataMoved(DungeonGameBoard board, DungeonMoveSelectionData moveData) { }
    public virtual void RefreshTargetsDataMovementEnded(DungeonGameBoard board, DungeonMoveSelectionData moveData) { }

    public abstract bool IsTargeted(DungeonActor actor);
    public abstract bool IsTargeted(RoomTile tile);

    public abstract bool IsPotentialTarget(DungeonActor actor);
    public abstract bool IsPotentialTarget(RoomTile tile);

    protected bool IsInTargetGroup(GameObject obj)
    {
        // WielderTeam accepts only the wielder's layer, OpposingTeam rejects only that layer, and
        // any other group accepts every layer.
        if (m_engagementDevice.Group == EngagementDevice.EngagementGroup.WielderTeam)
            return obj.layer == m_engagementDevice.Wielder.gameObject.layer;
        else
            return !(m_engagementDevice.Group == EngagementDevice.EngagementGroup.OpposingTeam && obj.layer == m_engagementDevice.Wielder.gameObject.layer);
    }

    public void ClearTargets()
    {
        m_targetsData.Clear();
    }
}
