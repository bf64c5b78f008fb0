/*
 * Holds the experience curve and the weighted boost table used when a warrior levels up. LevelUp
 * checks the warrior's experience against the curve, raises the level by one and rolls a boost.
 * Boosts whose stat has already reached its cap are excluded before the roll. The usable-boost
 * dictionary and its total are shared state, rebuilt by RefreshUsableChances on every pick.
 */
using System.Collections.Generic;
using UnityEngine;
using FullInspector;

public class WQWarriorLevelUpTable : BaseScriptableObject
{
	public enum BoostType
	{
		ActionPoints,
		ItemSlot,
		HitPoints,
		Strength,
		Dexterity,
		Speed,
		Intelligence,
	}

	/// <summary>
	/// Passed as the digit count for rounding each XP requirement.
	/// </summary>
	private const int NUM_SIGNIFICANT_DIGITS_IN_XP_VALUE = 2;

	[SerializeField]
	private int m_xpRequiredForFirstLevelUp;
	
	[SerializeField]
	private float m_xpLevelUpMultiplier;

	[SerializeField]
	private Dictionary<WQWarriorLevelUpEntry, float> m_chances = new Dictionary<WQWarriorLevelUpEntry, float>();

	/// <summary>
	/// Rebuilt per pick from m_chances, minus capped boosts.
	/// </summary>
	private Dictionary<WQWarriorLevelUpEntry, float> m_useableChances = new Dictionary<WQWarriorLevelUpEntry, float>();

	/// <summary>
	/// Sum of m_useableChances and valid only just after RefreshUsableChances.
	/// </summary>
	private float m_totalBoostChance;
	
	public Dictionary<WQWarriorLevelUpEntry, float> Chances
	{
		get { return m_chances; }
	}

    public int DetermineXPRequirementForLevel(int targetLevel)
    {
        // For level 1 or lower, the loop is skipped and 0 is passed on.
        float xpRequiredForNext = 0;

        if (targetLevel > 1)
        {
			// NOTE: this assumes that the first element in the lookup table is for the second level!
            for (int i = 0; i < targetLevel - 1; i++)
            {
				// Sums a geometric series. For example, with a first-level requirement of 100 and
				// a multiplier of 1.5, level 3 needs 100 + 150 = 250 before rounding.
				xpRequiredForNext += m_xpRequiredForFirstLevelUp * Mathf.Pow(m_xpLevelUpMultiplier, i);
            }
		}
		
		return MathsUtility.ZeroAllButMostSignificantDigits(Mathf.FloorToInt(xpRequiredForNext), NUM_SIGNIFICANT_DIGITS_IN_XP_VALUE);
    }

	public int DetermineCostLevelUpCost(WQWarriorData warriorData)
	{
		// For example, a level 3 warrior costs 300.
		return warriorData.Attributes.Level * 100;
	}
	
	public int DetermineXPRequirementForNextLevel(WQWarriorData warriorData)
	{
		return DetermineXPRequirementForNextLevel(warriorData.Attributes.Level);
	}

	public int DetermineXPRequirementForNextLevel(int currentLevel)
	{
		return DetermineXPRequirementForLevel(currentLevel + 1);
	}

	public int DetermineXPRequirementForCurrentLevel(int currentLevel)
	{
		return DetermineXPRequirementForLevel(currentLevel);
	}

    public WQWarriorLevelUpEntry LevelUp(WQWarriorData warriorData)
    {
        WQWarriorLevelUpEntry boost = null;

        // increment level
        int targetLevel = warriorData.Attributes.Level + 1;

		int xpRequiredForNextLevel = DetermineXPRequirementForLevel(targetLevel);

			// Only one level is gained per call, even if the experience covers several.
			if(warriorData.Attributes.ExperiencePoints >= xpRequiredForNextLevel)
			{
	            // The level is raised before the boost is picked and stays raised even when no
	            // boost can be chosen.
	            warriorData.Attributes.Level = targetLevel;

	            boost = PickBoost(warriorData);

	            if (boost != null)
	            {
	                ApplyBoost(warriorData, boost);
	            }
        	}

        // Returns null when experience is short or no boost could be picked.
        return boost;
    }

    private WQWarriorLevelUpEntry PickBoost(WQWarriorData warriorData)
    {
        WQWarriorLevelUpEntry boost = null;

        // Must run before the roll, because m_totalBoostChance comes from this refresh.
        RefreshUsableChances(warriorData);

        var roll = UnityEngine.Random.value * m_totalBoostChance;
        float sum = 0f;
        foreach (var entry in m_useableChances.Keys)
        {
            sum += m_useableChances[entry];
            // Using <= means a roll equal to the total, when Random.value is 1, still picks the
            // last entry.
            if (roll <= sum)
            {
                boost = entry;
                break;
            }
        }

        // Reached when every boost is capped, which leaves the usable table empty.
        if (boost == null)
        {
            Debug.LogError("Failed to pick valid level up boost");
        }

        return boost;
    }

	private void RefreshUsableChances(WQWarriorData warrior)
    {
		// clear current usable boosts, re add the ones that aren't maxxed 
		m_useableChances.Clear();

        foreach (var boost in m_chances.Keys)
        {
            if (!MaxBoostLevelReached(warrior, boost))
            {
                // this is not at max level
                m_useableChances.Add(boost, m_chances[boost]);
            }
        }

        m_totalBoostChance = 0f;
		
        foreach (var usableChance in m_useableChances.Values)
        {
            m_totalBoostChance += usableChance;
        }
	}

    /// <summary>
    /// Adds the boost amount to the matching attribute.
    /// </summary>
    private void ApplyBoost(WQWarriorData warriorData, WQWarriorLevelUpEntry boost)
    {
        switch (boost.BoostType)
        {
            case BoostType.ActionPoints:
				warriorData.Attributes.ActionPoints += boost.BoostAmount;
                break;
			case BoostType.ItemSlot:
				warriorData.Attributes.NumItemSlots += boost.BoostAmount;
                break;
            case BoostType.HitPoints:
				warriorData.Attributes.MaxHitPoints += boost.BoostAmount;
				// A hit point boost also refills current hit points to the new maximum.
				warriorData.Attributes.HitPoints = warriorData.Attributes.MaxHitPoints;
                break;
            case BoostType.Strength:
				warriorData.Attributes.Strength += boost.BoostAmount;
                break;
            case BoostType.Dexterity:
				warriorData.Attributes.Dexterity += boost.BoostAmount;
                break;
            case BoostType.Speed:
				warriorData.Attributes.Speed += boost.BoostAmount;
                break;
            case BoostType.Intelligence:
				warriorData.Attributes.Intelligence += boost.BoostAmount;
                break;
            default:
                Debug.LogError("unknown level up boost type");
                break;
        }
    }

    /// <summary>
    /// The caps are 8 for action points and item slots, 100 for maximum hit points, and 10 for each
    /// core stat.
    /// </summary>
    private bool MaxBoostLevelReached(WQWarriorData warriorData, WQWarriorLevelUpEntry boost)
    {
        switch (boost.BoostType)
        {
            case BoostType.ActionPoints:
                return warriorData.Attributes.ActionPoints >= 8;
			case BoostType.ItemSlot:
				return warriorData.Attributes.NumItemSlots >= 8;
            case BoostType.HitPoints:
                // Checks the maximum, which the boost raises, not current hit points.
                return warriorData.Attributes.MaxHitPoints >= 100;
            case BoostType.Strength:
                return warriorData.Attributes.Strength >= 10;
            case BoostType.Dexterity:
                return warriorData.Attributes.Dexterity >= 10;
            case BoostType.Speed:
                return warriorData.Attributes.Speed >= 10;
            case BoostType.Intelligence:
                return warriorData.Attributes.Intelligence >= 10;
            default:
                Debug.LogError("unknown level up boost type");
                // Unknown types count as not capped, so they stay in the usable table.
                return false;
        }
    }
}
