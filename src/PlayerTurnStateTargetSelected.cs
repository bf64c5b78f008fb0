/*
 * The selected actor's primary device, cast to EngagementDevice, supplies the Targeter whose data
 * is refreshed from a tile or actor. PlayerTurn.HandleTargetsSelected is called whenever that
 * refresh yields at least one primary target. Exits go to EngagingTarget when the tile or actor is
 * already targeted; otherwise they go back to MoveSelected, clearing engagement targets, or to
 * WarriorSelected, deselecting targets. Hovering only works with an ObjectTargeter.
 */
using UnityEngine;

public class PlayerTurnStateTargetSelected : PlayerTurnState
{
    public PlayerTurnStateTargetSelected(PlayerTurn playerTurn)
        : base(playerTurn)
    {
    }

    public override bool TryEnter(RoomTile selectedTile, out State fallbackState)
    {
        fallbackState = State.Idle;

        if (selectedTile != null)
        {
            PlayerTurn.SelectedActor.PrimaryTargeter.RefreshTargetsData(selectedTile, PlayerTurn.Board);
            // A tile with no primary targets is still accepted when the device has a secondary
            // engagement effect, so a zero-count target list can still enter this state.
            if ((PlayerTurn.SelectedActor.PrimaryTargeter.Data.PrimaryTargets.Count > 0) ||
                (PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).HasSecondaryEngagementEffect)
            {
                PlayerTurn.HandleTargetsSelected();
                return true;
            }
        }
        return false;
    }

    public override bool TryEnter(DungeonActor selectedActor, out State fallbackState)
    {
        fallbackState = State.WarriorSelected;
        return TrySelectTarget(selectedActor);
    }

    public override bool TryExit(RoomTile selectedTile, out State newState)
    {
        if ((PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter.IsTargeted(selectedTile))
        {
            newState = State.EngagingTarget;
        }
        else
        {
            newState = State.MoveSelected;
            PlayerTurn.ResetSelectedActorEngagementTargets();
        }
        return true;
    }

    public override bool TryExit(DungeonActor selectedActor, out State newState)
    {
        if ((PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter.IsTargeted(selectedActor))
        {
            newState = State.EngagingTarget;
        }
        else
        {
            newState = State.WarriorSelected;
            PlayerTurn.DeselectTargets();
        }
        return true;
    }

    public override bool TryHoverEnter(DungeonActor overActor)
    {
        Targeter targeter = (PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter;
        // The && chain stops before TrySelectTarget, so no targets are refreshed unless the actor
        // is non-null and a potential target of an ObjectTargeter.
        return (overActor != null && (targeter is ObjectTargeter) && targeter.IsPotentialTarget(overActor) && TrySelectTarget(overActor));
    }

    public override bool TryHoverExit(RoomTile overTile, ref State newState)
    {
        Targeter targeter = (PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter;
        if (targeter is ObjectTargeter)
        {
            // Hovering off onto a tile refreshes the object targeter with a null actor, hands the
            // refreshed data to HandleTargetsSelected and returns to MoveSelected.
            targeter.RefreshTargetsData((DungeonActor)null, PlayerTurn.Board);
            PlayerTurn.HandleTargetsSelected();
            newState = State.MoveSelected;
            return true;
        }
        return false;
    }

    private bool TrySelectTarget(DungeonActor selectedActor)
    {
        // A null or dead actor cannot be targeted, and entry by actor then falls back to
        // WarriorSelected.
        if (selectedActor != null && selectedActor.ActorState != DungeonActor.State.Dead)
        {
            (PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter.RefreshTargetsData(selectedActor, PlayerTurn.Board);
            if ((PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter.Data.PrimaryTargets.Count > 0)
            {
                PlayerTurn.HandleTargetsSelected();
                return true;
            }
        }
        return false;
    }

    public override bool TryUpdate(DungeonActor selectedActor)
    {
        Targeter targeter = (PlayerTurn.SelectedActor.PrimaryDevice as EngagementDevice).Targeter;
        // Data is refreshed only for a potential target that is not already targeted, so repeated
        // updates on the same actor leave the current targets untouched.
        if (selectedActor != null &&
            targeter.IsPotentialTarget(selectedActor) &&
            !targeter.IsTargeted(selectedActor))
        {
            targeter.RefreshTargetsData(selectedActor, PlayerTurn.Board);
            if (targeter.Data.PrimaryTargets.Count > 0)
            {
                PlayerTurn.HandleTargetsSelected();
                return true;
            }
        }
        return false;
    }
}
