/*
 * Each frame, logs one debug message listing which of the first ten player input actions changed,
 * are held, were just pressed, were just released or just repeated. Each category gets its own
 * line, with the action names separated by commas.
 */
using UnityEngine;
using InControl;

public class DebugPlayerInputTest : Singleton<DebugPlayerInputTest>
{
	private void Update()
	{
		LogActionsState();
	}

	private void LogActionsState()
	{
		// Values 0 to 9 are cast to the action enum. Any binding beyond the tenth is never
		// reported.
		var numActions = 10;

		var changedText = "CHANGED: ";
		var pressedText = "PRESSED: ";
		var justPressedText = "JUST_PRESSED: ";
		var justReleasedText = "JUST_RELEASED: ";
		var justRepeatedText = "JUST_REPEATED: ";

		for (var i = 0; i < numActions; i++)
		{
			var action = (PlayerInputActions.ActionBindings)i;
			var actionState = PlayerInputActions.Instance.GetAction(action);

			if (actionState.HasChanged)
			{
				// Each name is followed by a comma, so a non-empty list ends with a trailing
				// comma.
				changedText += action + ",";
			}

			if (actionState.IsPressed)
			{
				pressedText += action + ",";
			}
			
			if (actionState.WasPressed)
			{
				justPressedText += action + ",";
			}

			if (actionState.WasReleased)
			{
				justReleasedText += action + ",";
			}

			if (actionState.WasRepeated)
			{
				justRepeatedText += action + ",";
			}
		}


		var text = changedText + "\n" + 
				   pressedText + "\n" + 
				   justPressedText + "\n" +
				   justReleasedText + "\n" +
				   justRepeatedText + "\n";

		Debug.Log(text);
	}
}
