/*
 * Pairs injury data with a count of successful dungeon runs and with a modifier group built from
 * that data. The injury counts as healed once enough successes have been recorded.
 */
using System;
using UnityEngine;
using FullInspector;

[System.Serializable]
public class WQWarriorInjury
{
	[SerializeField]
	private WQWarriorInjuryData m_data;
	[SerializeField]
	private int m_successfulDungeonCompletions; // how many successful dungeons, adventures or actions have we done since we last got this injury

	/// <summary>
	/// Rebuilt from the data in both constructors rather than stored.
	/// </summary>
	private WQGameplayAttributeModifierGroupData m_modifier;

	public WQWarriorInjury(WQWarriorInjuryData data)
	{
		m_data = data;
		m_successfulDungeonCompletions = 0;
		m_modifier = CreateModifier(data);
	}

	public WQWarriorInjury(WQWarriorInjuryData data, int successfulDungeonCompletions)
	{
		m_data = data;
		m_successfulDungeonCompletions = successfulDungeonCompletions;
		m_modifier = CreateModifier(data);
	}

	public WQWarriorInjuryData Data
	{
		get { return m_data; }
	}

	public WQGameplayAttributeModifierGroupData ModifierData
	{
		get
		{
			return m_modifier;
		}
	}

	public int SuccessfulDungeonCompletions 
	{ 
		get { return m_successfulDungeonCompletions; } 
	}

	/// <summary>
	/// Both conditions are needed. For example, with a threshold of 3, the injury heals after the
	/// third success, and never if the flag is off.
	/// </summary>
	public bool HasHealed
	{
		get
		{
			return m_data.HealAfterNumSuccessfulQuests && (m_successfulDungeonCompletions >= m_data.NumSuccessfulQuestsToHealAfter);
		}
	}

	public void HandleDungeonCompleted(DungeonGameplayEndData.DungeonResult result)
	{
		// Failed runs, and injuries that don't heal by quests, leave the count unchanged.
		if(result == DungeonGameplayEndData.DungeonResult.Success && m_data.HealAfterNumSuccessfulQuests)
		{
			m_successfulDungeonCompletions++;
		}
	}

	private WQGameplayAttributeModifierGroupData CreateModifier(WQWarriorInjuryData data)
	{
		// The injury's modifiers always stay active. They are applied at dungeon start, never
		// unapplied, and the last argument is 1.
		return new WQGameplayAttributeModifierGroupData(WQGameplayAttributeModifierGroupData.ActiveCheck.Always, data.Modifers(), WQGameplayAttributeModifierGroupData.ApplyEvent.DungeonStart, WQGameplayAttributeModifierGroupData.UnApplyEvent.Never, 1);
	}
}
