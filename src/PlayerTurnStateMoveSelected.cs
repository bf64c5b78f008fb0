/*
 * In the move-selected state, a tile becomes PlayerTurn.SelectedMoveTile only if it is non-empty
 * and among PossibleMoveLocations, whether it arrives through entry, hover or update. Exiting by
 * tile goes to Moving. Exiting by actor, or hovering off onto an actor, resets the selected
 * actor's move tiles and goes to TargetSelected. Entry by actor is refused.
 */
using UnityEngine;

public class PlayerTurnStateMoveSelected : PlayerTurnState
{
    public PlayerTurnStateMoveSelected(PlayerTurn playerTurn)
        : base(playerTurn)
    {
    }

    public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
    {
        fallbackState = State.Idle;
        return TrySelectMoveTile(selectedTile);
    }

    public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
    {
        fallbackState = State.NumStates;
        return false;
    }

    public override bool TryExit(RoomTile selectedTile, out State newState)
    {
        newState = State.Moving;
        return true;
    }

    public override bool TryExit(DungeonActor selectedActor, out State newState)
    {
        newState = State.TargetSelected;
        PlayerTurn.ResetSelectedActorMoveTiles();
        return true;
    }

    public override bool TryUpdate(RoomTile selectedTile)
    {
        // On top of the entry checks, an update needs a tile different from the current one and
        // not the one navigation is already processing. It is also refused while more than one
        // navigation request is pending.
        if (selectedTile.Type != RoomTileType.Empty && 
            PlayerTurn.PossibleMoveLocations.Contains(selectedTile) &&
            selectedTile != PlayerTurn.SelectedMoveTile)
        {
            if (PlayerTurn.Navigation.CurrentProcessingRequest == null ||
                selectedTile != PlayerTurn.Navigation.CurrentProcessingRequest.Tile)
            {
                if (PlayerTurn.Navigation.NumPendingRequests <= 1)
                {
                    PlayerTurn.SelectedMoveTile = selectedTile;
                    return true;
                }
            }
        }
        return false;
    }

    public override bool TryHoverEnter(RoomTile selectedTile)
    {
        return TrySelectMoveTile(selectedTile);
    }

    public override bool TryHoverExit(DungeonActor selectedActor, ref State newState)
    {
        newState = State.TargetSelected;
        PlayerTurn.ResetSelectedActorMoveTiles();
        // Move tiles are reset and newState is set either way, but success is reported only when
        // hovering onto an actor other than the selected one.
        return selectedActor != PlayerTurn.SelectedActor;
    }

    private bool TrySelectMoveTile(RoomTile selectedTile)
    {
        if (selectedTile.Type != RoomTileType.Empty &&
            PlayerTurn.PossibleMoveLocations.Contains(selectedTile))
        {
            PlayerTurn.SelectedMoveTile = selectedTile;
            return true;
        }
        return false;
    }
}
