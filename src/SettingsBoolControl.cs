/*
 * Backs a settings toggle: Initialize sets the localized label term and the starting value, and
 * each press flips the value, showing the enabled image exactly when the value is true.
 */
using System;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class SettingsBoolControl : MonoBehaviour
{
	[ SerializeField ]
	private Localize m_label;

	[ SerializeField ]
	private Image m_enabled;

	private Boolean m_currentValue;

	private Action<SettingsBoolControl> m_onValueChange;

	public Boolean CurrentValue { get { return m_currentValue; } }

	public void Initialize( String labelTerm, Boolean initialValue, Action<SettingsBoolControl> onValueChange )
	{
		m_label.Term = labelTerm;

		SetValue(initialValue);

		m_onValueChange = onValueChange;
	}

	public void OnButtonPressed()
	{
		SetValue(!CurrentValue);

		if(m_onValueChange != null)
		{
			// The callback reads the new value through CurrentValue on the control it receives.
			m_onValueChange(this);
		}
	}

	private void SetValue(Boolean value)
	{
		m_currentValue = value;

		m_enabled.gameObject.SetActive(value);
	}
}
