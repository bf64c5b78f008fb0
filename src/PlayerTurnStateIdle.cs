/*
 * Entering the idle state by tile or by actor clears PlayerTurn's selected actor and always
 * succeeds. Leaving it only works by selecting a non-null actor, which leads to WarriorSelected.
 */
using UnityEngine;

public class PlayerTurnStateIdle : PlayerTurnState
{
    public PlayerTurnStateIdle(PlayerTurn playerTurn)
		: base(playerTurn)
	{
	}

	public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
	{
        fallbackState = State.NumStates;
        PlayerTurn.SelectedActor = null;
        return true;
	}

	public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
	{
        fallbackState = State.NumStates;
        PlayerTurn.SelectedActor = null;
        return true;
	}

	public override bool TryExit(RoomTile selectedTile, out State newState)
	{
		// A tile selection never leaves Idle.
		newState = State.NumStates;
		return false;
	}

	public override bool TryExit(DungeonActor selectedActor, out State newState)
	{
		// A null actor keeps the turn in Idle and reports NumStates.
		if (selectedActor != null)
        {
            newState = State.WarriorSelected;
            return true;
        }
        else
        {
		    newState = State.NumStates;
            return false;
        }
	}
}
