/// <summary>
/// The player's turn in the dungeon: whether it runs, its state and the selected warrior.
/// </summary>
public class PlayerTurn
{
    public bool Active { get; set; }
    public PlayerTurnState.State CurrentState { get; set; }
    public DungeonActor SelectedActor { get; set; }
}
