/*
 * A single level-up boost asset, holding a boost type, an amount and a localised name. It shows as
 * the translated name plus the amount, for example "Strength +2".
 */
using UnityEngine;
using FullInspector;

[CreateAssetMenu(fileName = "WQWarriorLevelUpEntry", menuName = "Alvivik/WQWarriorLevelUpEntry", order = -1)]
public class WQWarriorLevelUpEntry : BaseScriptableObject
{
	[SerializeField]
	private WQWarriorLevelUpTable.BoostType m_boostType;
	
	[SerializeField]
	private int m_boostAmount;
	
	[SerializeField]
	private LocalisationIdReference m_localisedName;
	
	public WQWarriorLevelUpTable.BoostType BoostType
	{
		get { return m_boostType; }
	}

	public int BoostAmount
	{
		get { return m_boostAmount; }
	}

	public string BoostName
	{
		// Translated through the I2 LocalizationManager on each read.
		get { return I2.Loc.LocalizationManager.GetTermTranslation(m_localisedName.LocalisationId); }
	}
	
	public string BoostDisplayString
	{
		get 
		{ 
			return BoostName + " +" + m_boostAmount; 
		}
	}
}
