/*
 * Holds a warrior's saved numeric attributes: current and maximum hit points, action points, four
 * combat stats, experience, level and item slots. The copying constructor takes base values from
 * an actor instance and starts current hit points at the maximum. The parameterless one leaves
 * every value zero except level and item slots. Values can be read by property or by enum through
 * GetWarriorAttribute.
 */
using UnityEngine;

[System.Serializable]
public class WQWarriorAttributes
{
	public WQWarriorAttributes(WQWarriorActorInstance instance)
	{
		m_maxHitPoints = instance.Attributes.HitPoints;
		m_hitPoints = m_maxHitPoints;
		m_actionPoints = instance.Attributes.ActionPoints;
		m_strength = instance.Attributes.Strength;
		m_dexterity = instance.Attributes.Dexterity;
		m_speed = instance.Attributes.Speed;
		m_intelligence = instance.Attributes.Intelligence;
		m_numItemSlots = instance.Attributes.NumItemSlots;
		m_level = instance.Attributes.Level;

		// Experience starts at the level-up table's requirement for the starting level, not at
		// zero, so a new warrior sits exactly at that level's threshold.
		m_experiencePoints = WQGameplayData.LevelUpTable.DetermineXPRequirementForLevel(instance.Attributes.Level);
	}

	public WQWarriorAttributes()
	{
		
	}
	
	public int HitPoints
	{
		get
		{
			return m_hitPoints;
		}
		// No clamping is done: values above MaxHitPoints or below zero are stored as given.
		set
		{
			m_hitPoints = value;
		}
	}
	
	public int MaxHitPoints
	{
		get
		{
			return m_maxHitPoints;
		}
		set
		{
			m_maxHitPoints = value;
		}
	}
	
	public int ActionPoints
	{
		get
		{
			return m_actionPoints;
		}
		set
		{
			m_actionPoints = value;
		}
	}
	
	public int Strength
	{
		get
		{
			return m_strength;
		}
		set
		{
			m_strength = value;
		}
	}
	
	public int Dexterity
	{
		get
		{
			return m_dexterity;
		}
		set
		{
			m_dexterity = value;
		}
	}
	
	public int Speed
	{
		get
		{
			return m_speed;
		}
		set
		{
			m_speed = value;
		}
	}
	
	public int Intelligence
	{
		get
		{
			return m_intelligence;
		}
		set
		{
			m_intelligence = value;
		}
	}
	
	public int ExperiencePoints
	{
		get
		{
			return m_experiencePoints;
		}
		set
		{
			m_experiencePoints = value;
		}
	}
	
	public int Level
	{
		get
		{
			return m_level;
		}
		set
		{
			m_level = value;
		}
	}
	
	public int NumItemSlots
	{
		get
		{
			return m_numItemSlots;
		}
		set
		{
			m_numItemSlots = value;
		}
	}
	
	public void IncreaseXP(int increase)
	{
		m_experiencePoints += increase;
	}
	
	/// <summary>
	/// Resets current hit points to whatever MaxHitPoints holds now, so a raised maximum also
	/// raises the refill.
	/// </summary>
	public void ReplenishHitPoints()
	{
		m_hitPoints = m_maxHitPoints;
	}
	
	public int GetWarriorAttribute(WarriorAttributeNames attribute)
	{
		switch(attribute)
		{
			case WarriorAttributeNames.HitPoint: return HitPoints;
			case WarriorAttributeNames.MaxHitPoints: return MaxHitPoints;
			case WarriorAttributeNames.ActionPoint: return ActionPoints;
			case WarriorAttributeNames.Strength: return Strength;
			case WarriorAttributeNames.Dexterity: return Dexterity;
			case WarriorAttributeNames.Speed: return Speed;
			case WarriorAttributeNames.Intelligence: return Intelligence;
			case WarriorAttributeNames.ExperiencePoints: return ExperiencePoints;
			case WarriorAttributeNames.Level: return Level;
			case WarriorAttributeNames.NumItemSlots: return NumItemSlots;
		}
		
		// Reached only for a value outside the named members, such as (WarriorAttributeNames)10,
		// which reads as 0 rather than throwing.
		return 0;
	}
	
	public enum WarriorAttributeNames
	{
		HitPoint = 0,
		MaxHitPoints = 1,	
		ActionPoint = 2,
		Strength = 3,
		Dexterity = 4,
		Speed = 5,
		Intelligence = 6,
		ExperiencePoints = 7,
		Level = 8,
		NumItemSlots = 9
	}
	
	[SerializeField]
	int m_hitPoints;
	
	[SerializeField]
	int m_maxHitPoints;
	
	[SerializeField]
	int m_actionPoints;
	
	[SerializeField]
	int m_strength;
	
	[SerializeField]
	int m_dexterity;
	
	[SerializeField]
	int m_speed;
	
	[SerializeField]
	int m_intelligence;
	
	[SerializeField]
	int m_experiencePoints;
	
	/// <summary>
	/// The defaults of 1 for level and item slots matter only after the parameterless constructor,
	/// because the copying constructor overwrites both.
	/// </summary>
	[SerializeField]
	int m_level = 1;
	
	[SerializeField]
	int m_numItemSlots = 1;
}
