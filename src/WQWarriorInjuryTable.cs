/*
 * Rolls weighted random injuries from a designer-set table of injury data and weights. Totals are
 * cached in OnEnable, once for the full table and once for a copy without the no-injury entry.
 * Picks then scale a random value by the cached total and walk the cumulative weights.
 */
using System.Collections.Generic;
using UnityEngine;
using FullInspector;

public class WQWarriorInjuryTable : BaseScriptableObject
{
	[SerializeField]
	private WQWarriorInjuryData m_noInjuryData;

	[SerializeField]
	private Dictionary<WQWarriorInjuryData, float> m_chances = new Dictionary<WQWarriorInjuryData, float>();
	
	private Dictionary<WQWarriorInjuryData, float> m_chancesWithoutNoInjury;
	
	private float m_totalChance;
	private float m_totalChanceWithoutNoInjury;

	public const int MAX_INJURIES = 3;

	protected override void OnEnable()
	{
		base.OnEnable();

		// Reset first so the totals are not added onto values from a previous enable.
		m_totalChance = 0;
		m_totalChanceWithoutNoInjury = 0;

		m_chancesWithoutNoInjury = new Dictionary<WQWarriorInjuryData, float>();
		
		foreach (var injury in m_chances.Keys)
		{
			m_totalChance += m_chances[injury];
			// The no-injury entry's weight stays in the full total, so it can still be rolled
			// through CreateInjury.
			if(injury != m_noInjuryData)
			{
				m_chancesWithoutNoInjury.Add(injury, m_chances[injury]);
				m_totalChanceWithoutNoInjury += m_chances[injury];
			}
		}
	}

	public WQWarriorInjury CreateInjury(WQWarriorData warrior)
	{
		// A warrior already holding MAX_INJURIES or more skips the roll and gets the no-injury
		// result.
		if(warrior.Injuries.Count < MAX_INJURIES)
		{
			var injury = PickInjury(m_chances, m_totalChance);
			
			if (injury != null)
			{
				return injury;
			}
		}

		return new WQWarriorInjury(m_noInjuryData);
	}

	public WQWarriorInjury CreateInjuryWithoutNoInjuryPossibility()
	{
		// Returns null if nothing is picked, for example when the table is empty.
		return PickInjury(m_chancesWithoutNoInjury, m_totalChanceWithoutNoInjury);
	}

	private WQWarriorInjury PickInjury(Dictionary<WQWarriorInjuryData, float> chances, float totalChance)
	{
		// Random.value lies between 0 and 1 inclusive. For example, with weights 60, 30 and 10, a
		// value of 0.7 gives a roll of 70, which passes 60 and lands at 90 on the second entry.
		var roll = UnityEngine.Random.value * totalChance;
		
		var cumulativeValue = 0f;
		foreach (var injury in chances.Keys)
		{
			cumulativeValue += chances[injury];
			if (roll <= cumulativeValue)
			{
				return new WQWarriorInjury(injury);
			}
		}

		return null;
	}
}
