/*
 * Helpers that spawn dungeon points and choose where they go. The AddDungeon overloads chain
 * together. An area name leads to a random free spot, a spot leads to new display data via
 * MapDungeonPointDisplayData.Create, and display data leads to a spawned GameObject wrapped in a
 * MapDungeonPointInstance. A saved quest reuses its own display data. Region quest areas follow
 * one another by a four-digit number at the end of the quest's localization key.
 */
using System.Linq;
using UnityEngine;

public static class MapRegionQuestManagerHelper
{
	public static MapDungeonPointInstance AddDungeon (MapRegionDungeonManagerView view, MapDungeonPointDisplayData displayData, MapDungeonQuest.eDungeonType dungeonType)
	{
		var dungeonGO = view.SpawnDungeonPoint(displayData);
		return new MapDungeonPointInstance(displayData, dungeonGO, dungeonType);
	}

	public static MapDungeonPointInstance AddDungeon (MapRegionDungeonManagerView view, string name, Vector3 location, bool isCompleted, MapDungeonQuest.eDungeonType dungeonType)
	{
		var displayData = MapDungeonPointDisplayData.Create(name, location, isCompleted, dungeonType);

		return AddDungeon(view, displayData, dungeonType);
	}

	public static MapDungeonPointInstance AddDungeon (MapRegionDungeonManagerView view, string dungeonName, string areaName, bool isCompleted, MapDungeonQuest.eDungeonType dungeonType)
	{
		var areaData = WQMapData.RegionDataManager.Area(areaName);
		Vector3 dungeonLocation;
		// Null when the area is unknown or every candidate spot is taken.
		if (areaData != null && CalculateRandomLocation(areaData, view, out dungeonLocation))
		{
			return AddDungeon(view, dungeonName, dungeonLocation, isCompleted, dungeonType);
		}

		Debug.Log("Cannot get a point in the area " + areaName);
		return null;
	}

	public static MapDungeonPointInstance AddDungeon (MapRegionDungeonManagerView view, MapDungeonQuest data)
	{
		return AddDungeon(view, data.DungeonDisplay, data.DungeonType);
	}

	public static bool CalculateRandomLocation (MapDiscoverableAreaData areaData, MapRegionDungeonManagerView dungeonView, out Vector3 dungeonLocation)
	{
		// Works on a copy, so the area's own candidate array is left as is.
		var possiblePositions = new System.Collections.Generic.List<Vector3>(areaData.m_posibleDungeonLocations);

		// Shuffle the list
		possiblePositions.Shuffle();

		dungeonLocation = Vector3.zero;
		var noDungeonInDistance = false;
		// for every possible location
		while (!noDungeonInDistance && possiblePositions.Count > 0)
		{
			dungeonLocation = possiblePositions[0];
			noDungeonInDistance = true;

			if (dungeonView.Dungeons != null)
			{
				// check every dungeon we have added and the distance
				foreach (var dungeonGO in dungeonView.Dungeons)
				{
					var dungeonDistance = dungeonGO.transform.position - dungeonLocation;
					// Only horizontal distance counts: a dungeon at (6, 5, 8) is exactly 10 from a
					// candidate at the origin, which is not under the radius, so the candidate is
					// free.
					dungeonDistance.y = 0;

					if (dungeonDistance.magnitude < DUNGEON_FREE_RADIUS)
					{
						noDungeonInDistance = false;
						break;
					}
				}
			}

			// Each tried candidate is dropped, so the loop runs at most once per candidate. On
			// false, dungeonLocation holds the last one tried, or zero for an empty list.
			possiblePositions.Remove(dungeonLocation);
		}
		return noDungeonInDistance;
	}

	public static MapDiscoverableAreaData GetNextRegionQuestArea(MapDungeonQuest quest)
	{
		var currentAreaData = WQMapData.RegionDataManager.Area(quest.Area);
		var currentRegionData = WQMapData.RegionDataManager.GetRegionForArea(currentAreaData);
		var nextQuestName = GetNextQuestName(currentAreaData);

		if (!string.IsNullOrEmpty(nextQuestName))
		{
			// Matches on the quest key of each area's first interest point.
			return currentRegionData.m_discoverableAreas.FirstOrDefault(newArea => newArea.m_pointsOfInterest[0].m_quest.Data.LocalizationKey == nextQuestName);
		}

		return null;
	}

	static string GetNextQuestName(MapDiscoverableAreaData currentArea)
	{
		var questLocalizationKey = currentArea.m_pointsOfInterest[0].m_quest.Data.LocalizationKey;
		// For "Q_0007", the digits after the last underscore parse to 7, giving "Q_0008";
		// int.Parse throws if that suffix is not a number.
		var idxLastNumber = questLocalizationKey.LastIndexOf("_", System.StringComparison.InvariantCulture)+1;
		var questNumber = questLocalizationKey.Substring(idxLastNumber);
		var newNumber = int.Parse(questNumber)+1;
		return questLocalizationKey.Substring(0, idxLastNumber) + newNumber.ToString("0000");
	}

	const float DUNGEON_FREE_RADIUS = 10f;
}
