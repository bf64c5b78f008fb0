/*
 * Compares a snapshot of a player turn's earlier state and selected actor, taken at construction,
 * with live values read from the same PlayerTurn each time a property is read. Changes made after
 * construction therefore show up in these comparisons.
 */
using UnityEngine;

public class PlayerTurnStateChange
{
    private PlayerTurn m_playerTurn;
    private PlayerTurnState.State m_oldState;
    private DungeonActor m_oldSelectedActor;

    public PlayerTurnStateChange(PlayerTurn playerTurn, DungeonActor oldSelectedActor, PlayerTurnState.State oldState)
    {
        m_playerTurn = playerTurn;
        m_oldSelectedActor = oldSelectedActor;
        m_oldState = oldState;
    }

    public PlayerTurnState.State OldState { get { return m_oldState; } }
    public PlayerTurnState.State NewState { get { return m_playerTurn.CurrentState; } }
    public DungeonActor CurrentSelectedActor { get { return m_playerTurn.SelectedActor; } }

    public bool PlayerTurnIsActive { get { return m_playerTurn.Active; } }
    /// <summary>
    /// Relies on the declaration order of the State enum, so any state declared later than the old
    /// one counts as advanced.
    /// </summary>
    public bool StateHasAdvanced { get { return m_playerTurn.CurrentState > m_oldState; } }
    public bool StateHasChanged { get { return m_playerTurn.CurrentState != m_oldState; } }
    public bool ActorSelectionHasChanged { get { return m_playerTurn.SelectedActor != m_oldSelectedActor; } }
}
