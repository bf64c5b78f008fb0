using UnityEngine;

/// <summary>
/// An actor on the dungeon board, in one state at a time.
/// </summary>
public class DungeonActor : MonoBehaviour
{
	public enum State
	{
		Idle,
		KnockedDown,
		Dead
	}

	public State ActorState
	{
		get
		{
			return m_state;
		}
	}

	State m_state = State.Idle;
}
