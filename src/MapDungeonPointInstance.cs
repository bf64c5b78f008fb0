/*
 * Pairs a dungeon's display data with the GameObject spawned for it and its dungeon type, and
 * switches it to the completed look and lets it vanish.
 */
using UnityEngine;

public class MapDungeonPointInstance
{
	private MapDungeonPointDisplayData m_data;
	private GameObject m_instance;

	private MapDungeonQuest.eDungeonType m_dungeonType = MapDungeonQuest.eDungeonType.Generic;

	public MapDungeonPointInstance(MapDungeonPointDisplayData data, GameObject instance, MapDungeonQuest.eDungeonType dungeonType)
	{
		m_data = data;
		m_instance = instance;
		m_dungeonType = dungeonType;
	}

	public MapDungeonPointDisplayData Data
	{
		get { return m_data; }
	}

	public GameObject Instance
	{
		get { return m_instance; }
	}

	public MapDungeonQuest.eDungeonType DungeonType
	{
		get { return m_dungeonType; }
	}

	public void SetDungeonComplete(MapRegionDungeonManagerView dungeonView, bool shouldDisappear, bool forcePlayEffect = false)
	{
		Data.IsCompleted = true;
		if (Instance != null)
		{
			dungeonView.RemoveDungeon(Instance);
		}

		// Respawns from data already flagged completed. The instance field now points at the new
		// object, which later calls such as PrepareDungeonToDisapear act on.
		m_instance = dungeonView.SpawnDungeonPoint(Data);

		if (shouldDisappear)
		{
			PrepareDungeonToDisapear(forcePlayEffect);
		}
	}

	public void PrepareDungeonToDisapear(bool forcePlayEffect = false)
	{
		// Expects a DungeonRemoveEffect and a Collider on the instance; GetComponent yields null
		// otherwise.
		var dungeonDisappearEffect = m_instance.GetComponent<DungeonRemoveEffect>();
		dungeonDisappearEffect.enabled = true;

		
		if(forcePlayEffect)
		{
			dungeonDisappearEffect.PlayEffect();
		}

		// With the collider off, physics raycasts no longer hit the dungeon while it disappears.
		m_instance.GetComponent<Collider>().enabled = false;
	}
}
