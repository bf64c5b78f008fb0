/*
 * Keeps a warrior's combat counters, raised one event at a time by the Add methods during a
 * dungeon. AddStats then folds one such per-dungeon record into a running total, so the same type
 * serves for both.
 */
using UnityEngine;

/// <summary>
/// Combat counters of a warrior: one dungeon's, or the sum of all its dungeons.
/// </summary>
[System.Serializable]
public class WQWarriorStats
{
	public int DamageDealt { get { return m_damageDealt; } }
	public int DamageRecieved { get { return m_damageReceived; } }
	public int DamageDeflected { get { return m_damageDeflected; } }
	public int DamageHealed { get { return m_damageHealed; } }
	public int TimesKnockedDown { get { return m_timesKnockedDown; } }

	public int HighestSingleHitDamage
	{
		get
		{
			return m_highestSingleHitDamage;
		}
		// The setter stores any value as given, with no comparison to the current best; AddStats
		// is where a maximum is kept.
		set
		{
			m_highestSingleHitDamage = value;
		}
	}

	public void AddHit()
	{
		m_hits++;
	}

	public void AddMiss()
	{
		m_misses++;
	}

	/// <summary>
	/// Damage is added as given, so a negative amount lowers the total.
	/// </summary>
	public void AddDamageDealt(int damage)
	{
		m_damageDealt += damage;
	}

	public void AddKill()
	{
		m_kills++;
	}

	public void AddDamageReceived(int damage)
	{
		m_damageReceived += damage;
	}

	public void AddDamageDeflected(int damage)
	{
		m_damageDeflected += damage;
	}

	public void AddDamageHealed(int healed)
	{
		m_damageHealed += healed;
	}

	public void AddKnockDown()
	{
		m_timesKnockedDown++;
	}

	/// <summary>
	/// Adds one dungeon's counters to these, and counts the dungeon, as a successful one when it was.
	/// </summary>
	public void AddStats(WQWarriorStats stats, bool dungeonSucceeded)
	{
		m_hits += stats.m_hits;
		m_misses += stats.m_misses;
		m_damageDealt += stats.m_damageDealt;
		// The best hit is a maximum, not a sum: totals with best hits of 12 and 30 keep 30, not
		// 42.
		m_highestSingleHitDamage = Mathf.Max(m_highestSingleHitDamage, stats.m_highestSingleHitDamage);
		m_kills += stats.m_kills;
		m_damageReceived += stats.m_damageReceived;
		m_damageDeflected += stats.m_damageDeflected;
		m_damageHealed += stats.m_damageHealed;
		m_timesKnockedDown += stats.m_timesKnockedDown;
		// Every merged record counts as one dungeon finished, whatever dungeonSucceeded says; only
		// the success count depends on it.
		m_dungeonsCompleted++;

		if(dungeonSucceeded)
		{
			m_successfulDungeons++;
		}
	}

	[SerializeField]
	int m_hits;

	[SerializeField]
	int m_misses;

	[SerializeField]
	int m_damageDealt;

	[SerializeField]
	int m_highestSingleHitDamage;

	[SerializeField]
	int m_kills;

	[SerializeField]
	int m_damageReceived;

	[SerializeField]
	int m_damageDeflected;

	[SerializeField]
	int m_damageHealed;

	[SerializeField]
	int m_timesKnockedDown;

	[SerializeField]
	int m_dungeonsCompleted;

	[SerializeField]
	int m_successfulDungeons;
}
