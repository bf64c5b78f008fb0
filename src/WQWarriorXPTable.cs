/*
 * Turns a warrior's combat stats into experience with fixed per-unit rates, adds it to the warrior
 * and returns the amount.
 */
using UnityEngine;
using FullInspector;

public class WQWarriorXPTable : BaseScriptableObject
{
	[SerializeField]
	private int m_xpPerDamagePointDealt;
	[SerializeField]
	private int m_xpPerDamagePointRecieved;
	[SerializeField]
	private int m_xpPerDamagePointDeflected;
	[SerializeField]
	private int m_xpPerDamagePointHealed;
	[SerializeField]
	private int m_xpPerTimesKnockedDown;

    public int ApplyXP(WQWarriorData warriorData, WQWarriorStats stats)
	{
        int totalXP = 0;
        // Each stat is multiplied by its rate. For example, 12 damage dealt at 5 XP per point adds
        // 60.
        totalXP += stats.DamageDealt * m_xpPerDamagePointDealt;
        totalXP += stats.DamageRecieved * m_xpPerDamagePointRecieved;
        totalXP += stats.DamageDeflected * m_xpPerDamagePointDeflected;
        totalXP += stats.DamageHealed * m_xpPerDamagePointHealed;
        totalXP += stats.TimesKnockedDown * m_xpPerTimesKnockedDown;
	
		// The warrior's attributes are updated here, so calling this twice for the same stats
		// awards the XP twice.
		warriorData.Attributes.IncreaseXP(totalXP);

        return totalXP;
	}
}
