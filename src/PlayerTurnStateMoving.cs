/*
 * In the moving state, entry by tile starts PlayerTurn.Move only when that tile is the selected
 * move tile. Leaving by tile returns to Idle, and leaving by actor goes to WarriorSelected.
 */
using UnityEngine;

public class PlayerTurnStateMoving : PlayerTurnState
{
    public PlayerTurnStateMoving(PlayerTurn playerTurn)
        : base(playerTurn)
    {
    }

    public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
    {
        fallbackState = State.Idle;
        if (selectedTile == PlayerTurn.SelectedMoveTile)
        {
            PlayerTurn.Move();
            return true;
        }
        return false;
    }

    public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
    {
        fallbackState = State.NumStates;
        return false;
    }

    public override bool TryExit(RoomTile selectedTile, out State newState)
    {
        newState = State.Idle;
        return true;
    }

    public override bool TryExit(DungeonActor selectedActor, out State newState)
    {
        // Selecting the selected actor while it is still moving refuses the exit and keeps the
        // turn in Moving.
        if (selectedActor == PlayerTurn.SelectedActor &&
            selectedActor.ActorState == DungeonActor.State.Moving)
        {
            newState = State.Moving;
            return false;                
        }
        newState = State.WarriorSelected;
        return true;
    }
}
