/*
 * Panel that shows a warrior after a level-up: name, localized level, boost text, portrait and
 * health fraction. Its button and the hardware back key both lead to OnButtonTapped, which calls
 * the action given to LoadScreen. LoadScreen uses the child references that CreateListeners caches
 * by name.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIIPLWarriorLevelUp : InventoryBasePanel
{
	private const string LEVEL_LOCID = "Menus/LEVEL_LOCID";

	private Action m_onButtonTapped = null;

	private TextMeshProUGUI m_level;
	private TextMeshProUGUI m_name;
	private TextMeshProUGUI m_effect;
	private Image m_portrait;
	private Slider m_healthBar;	

	protected override void CreateListeners()
	{
		m_level = gameObject.FindChild("Level").GetComponent<TextMeshProUGUI>();
		m_name = gameObject.FindChild("CharacterName").GetComponent<TextMeshProUGUI>();
		m_effect = gameObject.FindChild("Effect").GetComponent<TextMeshProUGUI>();
		m_portrait = gameObject.FindChild("Portrait").GetComponent<Image>();
		m_healthBar = gameObject.FindChild("HealthBar").GetComponent<Slider>();
	}

	public void LoadScreen(WQPurchasableWarrior warrior, WQWarriorLevelUpEntry entry, Action onButtonTapped)
	{
		m_name.text = warrior.Warrior.Name;
		m_level.text = I2.Loc.LocalizationManager.GetTermTranslation(LEVEL_LOCID) + ' ' + warrior.Warrior.Attributes.Level;
		m_effect.text = entry.BoostDisplayString;
		m_portrait.sprite = warrior.Warrior.Class.UiSprite;
		// The float cast keeps the ratio fractional, so 30 of 40 hit points gives 0.75.
		m_healthBar.value = (float)warrior.Warrior.Attributes.HitPoints / warrior.Warrior.Attributes.MaxHitPoints;

		m_onButtonTapped = onButtonTapped;

		HardwareBackButton.AddListener(OnButtonTapped);
	}

	public void OnButtonTapped()
	{
		// Unregistering first stops the back key from calling this handler again once the panel is
		// dismissed.
		HardwareBackButton.RemoveListener(OnButtonTapped);

		if(m_onButtonTapped != null)
		{
			m_onButtonTapped();
		}
	}
}
