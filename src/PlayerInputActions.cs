/*
 * Lazily creates a single set of InControl PlayerActions, with one action per ActionBindings
 * member, each named after its member and stored at that member's index.
 */
using System;
using InControl;

/// <summary>
/// The player's input actions, one for each binding, read by binding.
/// </summary>
public class PlayerInputActions
{
	public enum ActionBindings
	{
		Confirm,
		Cancel,
		Up,
		Down,
		Left,
		Right,
		RotateCameraLeft,
		RotateCameraRight,
		EndTurn,
		Pause
	}

	private static PlayerInputActions s_instance;

	private readonly PlayerAction[] m_actions;

	private PlayerInputActions()
	{
		var bindings = (ActionBindings[])Enum.GetValues(typeof(ActionBindings));
		m_actions = new PlayerAction[bindings.Length];

		for (var i = 0; i < bindings.Length; i++)
		{
			m_actions[i] = new PlayerAction(bindings[i].ToString());
		}
	}

	public static PlayerInputActions Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new PlayerInputActions();
			}
			return s_instance;
		}
	}

	public PlayerAction GetAction(ActionBindings binding)
	{
		// Indexing by the enum's integer value matches the array built in the constructor only
		// while the members keep their default numbering, starting at 0 with no gaps.
		return m_actions[(int)binding];
	}
}
