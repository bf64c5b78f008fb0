/// <summary>
/// State for a selected warrior. It is entered only by picking an idle actor from the turn's
/// warriors, which then becomes the selected actor; a tile alone never enters it and falls back to
/// Idle. It is left by choosing or hovering a tile or actor, going on to target selection or
/// movement.
/// </summary>
public class PlayerTurnStateWarriorSelected : PlayerTurnState
{
    public PlayerTurnStateWarriorSelected(PlayerTurn playerTurn) : base(playerTurn)
    {
    }

    public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
    {
        fallbackState = State.Idle;
        return false;
    }

    public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
    {
        fallbackState = State.Idle;
        if (selectedActor != null && PlayerTurn.Warriors.Contains(selectedActor) && selectedActor.ActorState == DungeonActor.State.Idle)
        {
            PlayerTurn.SelectedActor = selectedActor;
            return true;
        }
        return false;
    }

    public override bool TryExit(RoomTile selectedTile, out State newState)
    {
        // A tile already targeted by the selected actor's primary device leads to target
        // selection; any other tile is treated as a move.
        if ((PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter.IsTargeted(selectedTile))
            newState = State.TargetSelected;
        else
            newState = State.MoveSelected;
        return true;
    }

    public override bool TryExit(DungeonActor selectedActor, out State newState)
    {
        newState = State.TargetSelected;
        return true;
    }

    public override bool TryHoverExit(RoomTile overTile, ref State newState)
    {
        newState = State.MoveSelected;
        return true;
    }

    public override bool TryHoverExit(DungeonActor overActor, ref State newState)
    {
        newState = State.TargetSelected;
        // The new state is set either way, but hovering the selected warrior itself reports no
        // exit.
        return overActor != PlayerTurn.SelectedActor;
    }
}
