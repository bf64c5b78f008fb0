using System.Collections.Generic;

/// <summary>
/// Modifiers applied together: when they are active, the event that applies them, the event that
/// takes them off, and how many times the group applies.
/// </summary>
public class WQGameplayAttributeModifierGroupData
{
	public enum ActiveCheck
	{
		Always
	}

	public enum ApplyEvent
	{
		DungeonStart
	}

	public enum UnApplyEvent
	{
		Never
	}

	public WQGameplayAttributeModifierGroupData(ActiveCheck activeCheck, List<WQGameplayAttributeModifier> modifiers, ApplyEvent applyEvent, UnApplyEvent unApplyEvent, int numApplications)
	{
		m_activeCheck = activeCheck;
		m_modifiers = modifiers;
		m_applyEvent = applyEvent;
		m_unApplyEvent = unApplyEvent;
		m_numApplications = numApplications;
	}

	ActiveCheck m_activeCheck;
	List<WQGameplayAttributeModifier> m_modifiers;
	ApplyEvent m_applyEvent;
	UnApplyEvent m_unApplyEvent;
	int m_numApplications;
}
