/*
 * Handles the engaging-target state. Entry succeeds only when the given tile or actor is already
 * targeted by the selected actor's primary targeter, and a successful entry immediately engages
 * those targets. Exit always succeeds.
 */
using UnityEngine;

public class PlayerTurnStateEngagingTarget : PlayerTurnState
{
    public PlayerTurnStateEngagingTarget(PlayerTurn playerTurn)
        : base(playerTurn)
    {
    }

    public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
    {
        fallbackState = State.Idle;
        if (PlayerTurn.SelectedActor.PrimaryTargeter.IsTargeted(selectedTile))
        {
            PlayerTurn.EngageTargets(PlayerTurn.SelectedActor);
            return true;
        }
        return false;
    }

    public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
    {
        fallbackState = State.WarriorSelected;
        if (PlayerTurn.SelectedActor.PrimaryTargeter.IsTargeted(selectedActor))
        {
            PlayerTurn.EngageTargets(PlayerTurn.SelectedActor);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Exit by tile goes to Idle and exit by actor goes to WarriorSelected, the same states the
    /// matching entry overloads report as fallback.
    /// </summary>
    public override bool TryExit(RoomTile selectedTile, out State newState)
    {
        newState = State.Idle;
        return true;
    }

    public override bool TryExit(DungeonActor selectedActor, out State newState)
    {
        newState = State.WarriorSelected;
        return true;
    }
}
