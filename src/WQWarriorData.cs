/*
 * Holds one warrior's saved record: name, class, owned devices, attributes, lifetime stats,
 * injuries and outfit colour. It is built either from saved parts or from an actor instance.
 * HandleDungeonCompleted folds a finished run into it. It ticks existing injuries and adds a new
 * one, awards XP through the XP table, copies back the end-of-run hit points and merges the run's
 * stats. Level-up checks and level-ups go through the level-up table, which reads this record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class WQWarriorData
{
	public WQWarriorData(
		string name,
		WQActorClass actorClass,
		List<WQPurchasableDevice> purchasableDevices,
		WQWarriorAttributes attributes, 
		WQWarriorStats stats, 
		List<WQWarriorInjury> injuries,
		int outfitColourIndex)
	{
		m_name = name;
		m_class = actorClass;
		// Devices are copied into this warrior's own list, while the injuries list below is stored
		// by reference and shared with the caller.
		m_purchasableDevices.AddRange(purchasableDevices);
		m_attributes = attributes;
		m_stats = stats;
		m_injuries = injuries;
		
		m_outfitColourIndex = outfitColourIndex;
	}
	
	public WQWarriorData(WQWarriorActorInstance instance)
	{
		m_name = instance.Name;
		m_class = instance.Class.WarriorClass;
		// A warrior created this way keeps the empty initial injuries list and an outfit colour
		// index of 0.
		m_purchasableDevices = CreatePurchasableDevices(instance.Devices);
		m_attributes = new WQWarriorAttributes(instance);
		m_stats = new WQWarriorStats();
	}
	
	public string Name
	{
		get
		{
			return m_name;
		}
		
		set
		{
			m_name = value;
		}
	}
	
	public WQActorClass Class
	{
		get
		{
			return m_class;
		}
	}
	
	public List<WQDeviceData> Devices
	{
		get
		{
			// Builds a new list on each read, so adding to or removing from the result does not
			// change the warrior's devices.
			return m_purchasableDevices.ConvertAll<WQDeviceData>(delegate(WQPurchasableDevice purchasableDevice) { return purchasableDevice.Device; });
		}
	}
	
	public List<WQPurchasableDevice> PurchasableDevices
	{
		get
		{
			return m_purchasableDevices;
		}
	}
	
	public WQWarriorAttributes Attributes
	{
		get
		{
			return m_attributes;	
		}
	}
	
	public WQWarriorStats Stats
	{
		get
		{
			return m_stats;
		}
	}
		
	public List<WQWarriorInjury> Injuries
	{
		get
		{
			return m_injuries;
		}
	}
	
	public int OutfitColourIndex
	{
		get
		{
			return m_outfitColourIndex;
		}
		
		set
		{
			m_outfitColourIndex = value;
		}
	}
	
	public void AddDevice(WQPurchasableDevice device)
	{
		m_purchasableDevices.Add(device);	
	}
	
	public void RemoveDevice(WQPurchasableDevice device)
	{
		if(m_purchasableDevices.Contains(device))
		{
			m_purchasableDevices.Remove(device);
		}
	}
	
	public bool HasDeviceEquiped(WQPurchasableDevice device)
	{
		return (m_purchasableDevices.Contains(device));
	}
	
	public void HandleDungeonCompleted(DungeonGameplayEndData endData, WQActor actor, WQWarriorStats dungeonStats, out WQWarriorInjury newInjury, out int xpFromDungeon)
	{
		bool isDeadOrKnockedDown = (actor.ActorState == DungeonActor.State.Dead || actor.ActorState == DungeonActor.State.KnockedDown);
		
		newInjury = ProcessInjuries(endData.Result, isDeadOrKnockedDown);
		xpFromDungeon = 0;
		
		// XP is awarded only when the run was not quit and ProcessInjuries returned no new injury,
		// so a warrior who ends down and receives an injury earns none.
		if(endData.Result != DungeonGameplayEndData.DungeonResult.Quit && newInjury == null)
		{
			xpFromDungeon = WQGameplayData.XpTable.ApplyXP (this, dungeonStats);
		}	
		
		// Current hit points carry over from the run's end state, rounded from the float gameplay
		// value, instead of being refilled.
		m_attributes.HitPoints = Mathf.RoundToInt(actor.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.HitPoints));
		
		// The run's stats are merged and flagged as a win only if the dungeon succeeded and this
		// warrior was neither dead nor knocked down.
		m_stats.AddStats(dungeonStats, (endData.Result == DungeonGameplayEndData.DungeonResult.Success) && !isDeadOrKnockedDown);
	}
		
	public bool HasEnoughXPToLevelUp()
	{
		return (m_attributes.ExperiencePoints >= WQGameplayData.LevelUpTable.DetermineXPRequirementForNextLevel(this));
	}
	
	public WQWarriorLevelUpEntry LevelUp()
	{
		return WQGameplayData.LevelUpTable.LevelUp(this);
	}
	
	public void ReplenishHitPoints()
	{
		m_attributes.ReplenishHitPoints();
	}
	
	public void HealAllInjuries()
	{
		m_injuries.Clear();
	}
	
	public WQWarriorInjury Injure()
	{
		WQWarriorInjury injury = WQGameplayData.InjuryTable.CreateInjury(this);
		m_injuries.Add(injury);		
		return injury;
	}
	
	WQWarriorInjury ProcessInjuries(DungeonGameplayEndData.DungeonResult result, bool newlyInjured)
	{
		WQWarriorInjury newInjury = null;
		
		// Existing injuries advance before any new one is added, so an injury gained in this run
		// is not ticked by the run that caused it.
		foreach(WQWarriorInjury injury in m_injuries)
		{
			injury.HandleDungeonCompleted(result);
		}

		if(newlyInjured)
		{
			newInjury = Injure();
		}
		
		RemoveHealedInjuries();
		
		return newInjury;		
	}
	
	void RemoveHealedInjuries()
	{
		List<WQWarriorInjury> healedInjuries = new List<WQWarriorInjury>();
		
		foreach(WQWarriorInjury injury in m_injuries)
		{
			if(injury.HasHealed)
			{
				healedInjuries.Add(injury);
			}
		}
		
		// Removal happens in a second pass because removing from m_injuries while enumerating it
		// would throw.
		foreach(WQWarriorInjury injury in healedInjuries)
		{
			m_injuries.Remove(injury);
		}
	}
	
	List<WQPurchasableDevice> CreatePurchasableDevices(List<WQDeviceData> devices)
	{
		List<WQPurchasableDevice> purchasableDevices = new List<WQPurchasableDevice>();
		
		foreach(WQDeviceData device in devices)
		{
			if(WQGameplayData.GlobalDevicesData.AllDevices.ContainsKey(device.name))
			{
				purchasableDevices.Add ( new WQPurchasableDevice(device, WQGameplayData.DeviceEconomyData));
			}	
			else
			{
				// A device whose name is missing from the global device list is logged and
				// skipped, so the warrior ends up without it.
				Debug.LogError("device (" + device.name + ") is not present in the global device list.  Has it been added to an actor class?");
			}
		}
		
		return purchasableDevices;
	}
	
	[SerializeField]
	string m_name = string.Empty;
	
	[SerializeField]
	WQActorClass m_class;
	
	[SerializeField]
	List<WQPurchasableDevice> m_purchasableDevices = new List<WQPurchasableDevice>(); 
	
	[SerializeField]
	WQWarriorAttributes m_attributes;
	
	[SerializeField]
	WQWarriorStats m_stats;
	
	[SerializeField]
	List<WQWarriorInjury> m_injuries = new List<WQWarriorInjury>();
	
	[SerializeField]
	int m_outfitColourIndex;
}
