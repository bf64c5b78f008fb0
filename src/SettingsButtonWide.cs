/*
 * Shows a localized label and runs the action given to Initialize when pressed; with no action
 * set, a press does nothing.
 */
using System;
using UnityEngine;
using I2.Loc;

public class SettingsButtonWide : MonoBehaviour
{

	[ SerializeField ]
	private Localize m_buttonLocalization;

	private Action m_onPressed;

	public void Initialize(String buttonTerm, Action onPressed)
	{
		m_buttonLocalization.Term = buttonTerm;

		m_onPressed = onPressed;
	}

	public void OnPressed()
	{
		if(m_onPressed != null)
		{
			m_onPressed();
		}
	}
}
