/// <summary>
/// A state of the player's turn.
/// </summary>
public abstract class PlayerTurnState
{
    /// <summary>
    /// Declared in turn order, so a later state is a step further into the turn: a warrior is
    /// selected, then a move tile or a target, then the warrior moves or engages.
    /// </summary>
    public enum State
    {
        Idle,
        WarriorSelected,
        MoveSelected,
        TargetSelected,
        Moving,
        EngagingTarget,
        /// <summary>
        /// The count of states, also used as "no state".
        /// </summary>
        NumStates
    }
}
