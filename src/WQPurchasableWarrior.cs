using UnityEngine;

/// <summary>
/// A warrior as the tavern and the team select panel list it.
/// </summary>
[System.Serializable]
public class WQPurchasableWarrior
{
	public WQPurchasableWarrior(WQWarriorData warrior)
	{
		m_warrior = warrior;
	}

	public WQWarriorData Warrior
	{
		get
		{
			return m_warrior;
		}
	}

	[SerializeField]
	WQWarriorData m_warrior;
}
