/*
 * Keeps a region's spawned dungeons in step with the region's saved quest lists. Each tracked
 * MapDungeonPointInstance is matched to a MapDungeonQuest by display-data reference, and the view
 * spawns and removes the GameObjects. AddRegionDungeon reuses an area's existing region quest.
 * Random quests are generic or arena dungeons placed at free spots and replaced when completed or
 * refreshed. The constructor subscribes to a removal message, so Destroy must be called to
 * unsubscribe. Clear empties both the view and the tracked list, and AddSavedQuests rebuilds them
 * from saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;

public class MapRegionQuestManager
{
	#region DataMembers

	readonly MapStateRegion m_stateRegion;
	/// <summary>
	/// Runtime list only; the saved quest lists live in the region's ConfigData.
	/// </summary>
	readonly List<MapDungeonPointInstance> m_dungeons = new List<MapDungeonPointInstance>();
	readonly MapRegionDungeonManagerView m_dungeonView = new MapRegionDungeonManagerView();
	MessageDispatcherUtility.Listener[] m_listeners;

	#endregion

	#region Constructors

	public MapRegionQuestManager (MapStateRegion regionState)
	{
		m_stateRegion = regionState;
		
		m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
			new MessageDispatcherUtility.Listener("MAP__ON_DUNGEON_REMOVED", OnDungeonRemoved));
	}

	public void Destroy ()
	{
		MessageDispatcherUtility.RemoveListeners(m_listeners, true);
	}

	public void Clear ()
	{
		m_dungeonView.ClearDungeonPoints();
		m_dungeons.Clear();
	}

	#endregion

	#region Dungeons

	MapDungeonPointInstance GetDungeonInstance (MapDungeonPointDisplayData data)
	{
		return m_dungeons.FirstOrDefault(dungeon => dungeon.Data == data);
	}

	MapDungeonPointInstance GetDungeonInstance (GameObject instance)
	{
		return m_dungeons.FirstOrDefault(dungeon => dungeon.Instance == instance);
	}

	void OnDungeonRemoved (IMessage message)
	{
		var dungeonGO = message.Data as GameObject;
		// Single expects exactly one tracked dungeon for the sent GameObject and throws on none or
		// several.
		var dungeonInstance = m_dungeons.Single(obj => obj.Instance == dungeonGO);

		m_dungeons.Remove(dungeonInstance);
		m_dungeonView.RemoveDungeon(dungeonInstance.Instance);
	}
	#endregion

	#region LoadQuest

	public MapDungeonQuest AddRegionDungeon (MapInterestPointDisplayData interestPoint)
	{
		MapDiscoverableAreaData areaData = WQMapData.RegionDataManager.GetAreaForPoint(interestPoint);

		// An area that already holds a region quest gets it back unchanged, so repeated calls
		// spawn nothing new; SingleOrDefault throws if the area has more than one.
		var quest = m_stateRegion.ConfigData.RegionQuests.SingleOrDefault(dungeonQuest => dungeonQuest.Area == areaData.name);
		if (quest != null)
		{
			return quest;
		}

		// Region dungeons use the fixed spot set on the interest point, not a random free
		// location.
		MapDungeonPointInstance dungeon = MapRegionQuestManagerHelper.AddDungeon(m_dungeonView, "RegionDungeon", interestPoint.m_questDungeonTransform.Position, false, MapDungeonQuest.eDungeonType.Region);

		if (dungeon != null)
		{
			m_dungeons.Add(dungeon);
			var referencedQuest = new QuestData(interestPoint.m_quest.Data);

			var dungeonQuest = new MapDungeonQuest(referencedQuest, dungeon.Data, areaData.name, dungeon.DungeonType);
			// Unlike random dungeons, the new region quest is stored in the saved list here.
			m_stateRegion.ConfigData.RegionQuests.Add(dungeonQuest);
			return dungeonQuest;
		}

		Debug.LogError("The quest has not been found and has failed to create");
		return null;
	}

	public MapDungeonQuest AddRandomDungeonInArea (string questArea, MapRegionData currentRegion, List<MapRegionConfigData> allRegions)
	{
		var dungeonType = PickDungeonType(currentRegion, allRegions);

		// The name comes from the enum, for example "ArenaDungeon". The result is null when the
		// area is unknown or has no free spot.
		var dungeon = MapRegionQuestManagerHelper.AddDungeon(m_dungeonView, $"{dungeonType}Dungeon", questArea, false, dungeonType);

		if (dungeon != null)
		{
			m_dungeons.Add(dungeon);

			QuestData data = null;

			switch (dungeonType)
			{
				case MapDungeonQuest.eDungeonType.Generic:
					var dungeonGenericQuestData = QuestDungeonDataGeneration.Generate(currentRegion, allRegions);
					data = new QuestData(dungeonGenericQuestData);
					break;
				case MapDungeonQuest.eDungeonType.Arena:
					var dungeonArenaQuestData = ArenaDungeonDataGeneration.Generate(currentRegion, allRegions, 3);
					data = new QuestData(dungeonArenaQuestData);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			var dungeonQuest = new MapDungeonQuest(data, dungeon.Data, questArea, dungeon.DungeonType);

			// The quest is announced but not stored; callers add it to RandomQuests themselves.
			MessageDispatcher.SendMessage(m_stateRegion, "MAP__ON_DUNGEON_SPAWN", dungeonQuest, 0f);

			return dungeonQuest;
		}

		return null;
	}

	MapDungeonQuest.eDungeonType PickDungeonType (MapRegionData currentRegion, List<MapRegionConfigData> allRegions)
	{
		// First throws when no config matches the current region's name.
		var regionConfig = allRegions.First(regionData => regionData.RegionName == currentRegion.name);

		// An arena becomes possible only after enough completed region quests. With a threshold of
		// 2 and a chance of 0.25, a region with 3 completed quests that rolls 0.2 gets an arena; a
		// roll of 0.3 gets a generic dungeon.
		if (regionConfig.RegionQuests.Where(quest => quest.DungeonDisplay.IsCompleted).ToList().Count >= WQGameplayData.QuestTypeSettings.RegionQuestBeforeEnableArena)
		{
			var randomValue = UnityEngine.Random.Range(0.0f, 1f);
			if (randomValue <= WQGameplayData.QuestTypeSettings.SpawnArenaChances)
			{
				return MapDungeonQuest.eDungeonType.Arena;
			}
		}

		return MapDungeonQuest.eDungeonType.Generic;
	}

	public void AddSavedQuests ()
	{
		foreach (var quest in m_stateRegion.ConfigData.RandomQuests)
		{
			var dungeon = MapRegionQuestManagerHelper.AddDungeon(m_dungeonView, quest);
			m_dungeons.Add(dungeon);

			// Completed random quests are respawned and set to disappear, with the effect enabled
			// but not played at once.
			if (dungeon.Data.IsCompleted)
			{
				dungeon.PrepareDungeonToDisapear();
			}
		}

		foreach (var quest in m_stateRegion.ConfigData.RegionQuests)
		{
			// Region quests flagged for removal are not respawned.
			if (!quest.Quest.RequiresRemoval)
			{
				var dungeon = MapRegionQuestManagerHelper.AddDungeon(m_dungeonView, quest);
				m_dungeons.Add(dungeon);
			}
		}
	}

	public GameObject GetClosestDungeon (Vector3 location)
	{
		// Squared distance keeps the same order as distance without a square root; an empty list
		// gives null.
		var closestDungeon = m_dungeons.OrderBy(n => (n.Instance.transform.position - location).sqrMagnitude).FirstOrDefault();
		return closestDungeon ==  null ? null : closestDungeon.Instance;
	}

	#endregion

	#region Quest Access

	public bool IsDungeon (GameObject targetObject)
	{
		return m_dungeons.Any(dungeon => dungeon.Instance == targetObject);
	}

	/// <summary>
	/// Random quests are searched first, then region quests; null when the object is no tracked
	/// dungeon or its display data matches neither.
	/// </summary>
	public MapDungeonQuest GetDataFor (GameObject targetObject)
	{
		var displayData = GetDungeonInstance(targetObject)?.Data;
		if (displayData != null)
		{
			var randomQuest = m_stateRegion.ConfigData.RandomQuests.FirstOrDefault(dungeon => dungeon.DungeonDisplay == displayData);
			return randomQuest ?? m_stateRegion.ConfigData.RegionQuests.FirstOrDefault(dungeon => dungeon.DungeonDisplay == displayData);
		}

		return null;
	}

	public GameObject GetObjectForQuestData (MapDungeonQuest data)
	{
		// Throws if two tracked dungeons share the quest's display data.
		var dungeonInstance = m_dungeons.SingleOrDefault(dungeon => dungeon.Data == data.DungeonDisplay);
		return dungeonInstance == null ? null : dungeonInstance.Instance;
	}
	
	#endregion

	#region Quest Operations

	/// <summary>
	/// Expects the current place to be a tracked dungeon. Completing a generic or arena dungeon
	/// spawns a replacement in the same area, when a spot is free, before the old one is marked
	/// complete and removed.
	/// </summary>
	public GameObject CompleteCurrentQuest (MapRegionData currentRegion, List<MapRegionConfigData> regions)
	{
		var dungeonInstance = GetDungeonInstance(m_stateRegion.CurrentPlaceGO);
		var dungeon = GetDataFor(m_stateRegion.CurrentPlaceGO);

		switch (dungeonInstance.DungeonType)
		{
			case MapDungeonQuest.eDungeonType.Region:
				// A region dungeon switches to its completed look, and it vanishes only when its
				// quest requires removal.
				dungeonInstance.SetDungeonComplete(m_dungeonView, dungeon.Quest.RequiresRemoval);
				break;
			case MapDungeonQuest.eDungeonType.Generic:
			case MapDungeonQuest.eDungeonType.Arena:
				// No replacement is stored when the area has no free spot left.
				var replacement = AddRandomDungeonInArea(dungeon.Area, currentRegion, regions);
				if (replacement != null)
				{
					m_stateRegion.ConfigData.RandomQuests.Add(replacement);
				}
				// Random dungeons always vanish after completion.
				dungeonInstance.SetDungeonComplete(m_dungeonView, true);
				break;
		}

		// Returns the respawned completed object, since SetDungeonComplete replaced the instance.
		return dungeonInstance.Instance;
	}

	bool IsCurrentQuest (MapDungeonQuest quest)
	{
		return quest == GetDataFor(m_stateRegion.CurrentPlaceGO);
	}

	public void RefreshRandomQuests ()
	{
		// New quests are gathered separately because adding to RandomQuests while iterating over
		// it would throw.
		var newQuests = new List<MapDungeonQuest>();

		foreach (var quest in m_stateRegion.ConfigData.RandomQuests)
		{
			// A chance of zero turns refreshing off, and the quest at the current place is never
			// swapped; with a chance of 0.5, each other quest has an even chance of being
			// replaced.
			if (WQGameplayData.QuestTypeSettings.RandomQuestRefreshChance > 0
				&& !IsCurrentQuest(quest)
				&& UnityEngine.Random.Range(0.0f, 1f) <= WQGameplayData.QuestTypeSettings.RandomQuestRefreshChance)
			{
				// add the new quest
				newQuests.Add(AddRandomDungeonInArea(quest.Area, m_stateRegion.CurrentMapRegionData(), m_stateRegion.Controller.CurrentData.Regions));

				// remove the old quest
				GetDungeonInstance(quest.DungeonDisplay).SetDungeonComplete(m_dungeonView, true, true);
			}
		}
		// A replacement that found no free spot is null and is not stored.
		m_stateRegion.ConfigData.RandomQuests.AddRange(newQuests.Where(newQuest => newQuest != null));
		// The swapped-out quests were just marked completed by SetDungeonComplete, so this drops
		// them from the saved list.
		RemoveCompletedQuestsFromSaveData();
	}

	public void RemoveCompletedQuestsFromSaveData ()
	{
		for (int i = 0; i < m_stateRegion.ConfigData.RandomQuests.Count; i++)
		{
			if (m_stateRegion.ConfigData.RandomQuests[i].DungeonDisplay.IsCompleted)
			{
				m_stateRegion.ConfigData.RandomQuests.RemoveAt(i);
				// Stepping back rechecks the slot the next item shifted into: for [done, done,
				// open], both done entries are removed and the open one is kept.
				i--;
			}
		}
	} 
	#endregion
}
