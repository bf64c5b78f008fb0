using System.Collections.Generic;
using UnityEngine;
using FullInspector;

/// <summary>
/// One kind of injury: the attribute modifiers it brings, and whether it heals after a number of
/// successful quests.
/// </summary>
public class WQWarriorInjuryData : BaseScriptableObject
{
	[SerializeField]
	private bool m_healAfterNumSuccessfulQuests;

	[SerializeField]
	private int m_numSuccessfulQuestsToHealAfter;

	[SerializeField]
	private List<WQGameplayAttributeModifier> m_modifiers = new List<WQGameplayAttributeModifier>();

	public bool HealAfterNumSuccessfulQuests
	{
		get { return m_healAfterNumSuccessfulQuests; }
	}

	public int NumSuccessfulQuestsToHealAfter
	{
		get { return m_numSuccessfulQuestsToHealAfter; }
	}

	public List<WQGameplayAttributeModifier> Modifers()
	{
		return m_modifiers;
	}
}
