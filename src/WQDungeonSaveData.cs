/*
 * Keeps serializable snapshots of a dungeon run for the save system. WQDungeonEnemySaveDatas holds
 * one record per enemy actor, together with runtime references: actors, dungeon, board, status
 * effects and two converters between actors and reference strings. These references are private
 * fields without SerializeField, so Unity's serializer skips them. WQDungeonProgressSaveData
 * refreshes the wrapped WQDungeonSaveData and writes it under the shared save slot. It does this
 * whenever the save-point message arrives while its listeners are registered.
 * WQDungeonRestartSaveData writes a separate copy under the restart slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.ootii.Messages;

#region Enemy

[System.Serializable]
public class WQDungeonEnemySaveDatas
{
    #region Data

    /// <summary>
    /// This list is the only state of the class that gets serialized.
    /// </summary>
    [SerializeField]
    private List<WQDungeonEnemySaveData> m_enemies;

    #endregion

    #region References

    /// <summary>
    /// Runtime context used to build records for enemies that spawn after the list was created.
    /// </summary>
    private WQDungeonActors m_actors;
    private Dungeon m_dungeon;
    private DungeonGameBoard m_board;
    private WQStatusEffects m_statusEffects;
    private Func<WQActor, string> m_referenceStringForActor;
    private Func<string, WQActor> m_actorFromReferenceString;

    #endregion

#region Constructors / Inits

    /// <summary>
    /// Creates records in the order of actors.Enemies, and SetGameplayData later relies on that
    /// order to pair records with actors.
    /// </summary>
    public WQDungeonEnemySaveDatas(
		WQDungeonActors actors, 
		Dungeon dungeon,
		DungeonGameBoard board,
		WQStatusEffects statusEffects,
        Func<WQActor, string> referenceStringForActor,
        Func<string, WQActor> actorFromReferenceString)
	{
		m_enemies = new List<WQDungeonEnemySaveData>();

        SetData(actors, dungeon, board, statusEffects, referenceStringForActor, actorFromReferenceString);


        foreach (var enemy in actors.Enemies)
        {
            m_enemies.Add(
				new WQDungeonEnemySaveData(
					enemy, 
					dungeon, 
					board, 
					statusEffects,
                    referenceStringForActor,
                    actorFromReferenceString
                )
            );
        }
	}

    /// <summary>
    /// Adopts the given list as is and leaves every reference null, so SetGameplayData must run
    /// before RefreshGameplayData.
    /// </summary>
    public WQDungeonEnemySaveDatas(List<WQDungeonEnemySaveData> enemies)
    {
        m_enemies = enemies;
    }

    /// <summary>
    /// Each record is copied through its own copy constructor, but the runtime references are
    /// shared with the source.
    /// </summary>
    public WQDungeonEnemySaveDatas(WQDungeonEnemySaveDatas other)
	{
		m_enemies = new List<WQDungeonEnemySaveData>();

		foreach (WQDungeonEnemySaveData enemy in other.m_enemies)
		{
			m_enemies.Add(new WQDungeonEnemySaveData(enemy));
		}

		SetData(
			other.m_actors,
			other.m_dungeon,	
			other.m_board,	
			other.m_statusEffects,	
            other.m_referenceStringForActor,
            other.m_actorFromReferenceString);
	}

#endregion

#region Accessors

    public List<WQDungeonEnemySaveData> Enemies { get { return m_enemies; }}

#endregion

#region Updating

    public void SetGameplayData(
        WQDungeonActors actors,
        Dungeon dungeon,
        DungeonGameBoard board,
        WQStatusEffects statusEffects,
        Func<WQActor, string> referenceStringForActor,
        Func<string, WQActor> actorFromReferenceString
    )
    {
        SetData(actors, dungeon, board, statusEffects, referenceStringForActor, actorFromReferenceString);

        // Pairs records with actors by position, so record i gets actors.Enemies[i];
        // actors.Enemies needs at least m_enemies.Count entries in the saved order, or indexing
        // throws.
        for (int i = 0; i < m_enemies.Count; i++)
        {
            m_enemies[i].SetGameplayData(
                actors.Enemies[i],
                dungeon,
                board,
                statusEffects,
                referenceStringForActor,
                actorFromReferenceString
            );
        }

	}

	/// <summary>
	/// The steps must run in this order. For example, with records for A and B, if B dies and C
	/// spawns, B is removed, C is added, and then A and C refresh their stats.
	/// </summary>
	public void RefreshGameplayData()
	{
		// Remove dead enemies.
		List<WQDungeonEnemySaveData> deadEnemies = 
			m_enemies
				.Where(enemy => enemy.Actor.ActorState == DungeonActor.State.Dead)	
				.ToList();	

		// The dead records are collected with ToList first, so m_enemies is not changed while
		// Where is still enumerating it.
		deadEnemies.ForEach(deadEnemy => m_enemies.Remove(deadEnemy));

		// Add all newly created enemies.
		List<WQActor> newEnemies = DetermineNewlyAddedEnemies(m_actors, m_enemies);

		foreach (WQActor newEnemy in newEnemies)
		{
			m_enemies.Add(
				new WQDungeonEnemySaveData(
					newEnemy, 
					m_dungeon, 
					m_board, 	
					m_statusEffects,
                    m_referenceStringForActor,
                    m_actorFromReferenceString
                )
			);
		}

		// Update stats of all existent enemies.
		m_enemies.ForEach(enemy => enemy.RefreshGameplayData());
	}

	private void SetData(
		WQDungeonActors actors,
		Dungeon dungeon,
		DungeonGameBoard board,
		WQStatusEffects statusEffects,
        Func<WQActor, string> referenceStringForActor,
        Func<string, WQActor> actorFromReferenceString
	)
	{
		m_actors = actors;
		m_dungeon = dungeon;
		m_board = board;
		m_statusEffects = statusEffects;
        m_referenceStringForActor = referenceStringForActor;
        m_actorFromReferenceString = actorFromReferenceString;
	}

    private List<WQActor> DetermineNewlyAddedEnemies(WQDungeonActors actors, List<WQDungeonEnemySaveData> currentEnemies)
    {
        List<WQActor> res = new List<WQActor>();

        foreach (WQActor actor in actors.Enemies)
        {
            if (IsNewEnemy(actor, currentEnemies))
            {
                res.Add(actor);
            }
        }

        return res;
    }

    /// <summary>
    /// A dead actor without a record is never added, which stops killed enemies from coming back as
    /// new records.
    /// </summary>
    private bool IsNewEnemy(WQActor enemy, List<WQDungeonEnemySaveData> currentEnemies)
    {
        // Dead enemies are not new.
        if (enemy.ActorState == DungeonActor.State.Dead)
            return false;

        // Matching uses the == comparison between each record's Actor and the candidate.
        foreach (var savedEnemy in currentEnemies)
        {
            if (savedEnemy.Actor == enemy)
                return false;
        }
        return true;
    }

#endregion
}

#endregion

#region Progress

[System.Serializable]
/**
	Used for saving the progress made in the brief period from a starting point to the moment of saving.
*/
public class WQDungeonProgressSaveData : SaveDataBaseObject
{
	/// <summary>
	/// Holds the caller's object rather than a copy, so every refresh changes that shared instance.
	/// </summary>
	[SerializeField]
	private WQDungeonSaveData m_data;

	public WQDungeonProgressSaveData(WQDungeonSaveData data, bool performInitialSave)
	{
		m_data = data;

        if (performInitialSave)
            Save();
    }

	public WQDungeonProgressSaveData(WQDungeonSaveData data, Dungeon dungeon, WQDungeonActors actors, DungeonGameBoard board, Surfaces surfaces, WQStatusEffects statusEffects, WQArenaWaves arenaWaves)
	{
		m_data = data;

        // Gameplay data must be bound before Save, because Save calls RefreshGameplayData on it.
        SetGameplayData(dungeon, actors, board, surfaces, statusEffects, arenaWaves);
        Save();
	}

	public WQDungeonSaveData Data { get { return m_data; }}

    #region Event Handling

    public void AddListeners()
    {
        // Each AddListeners call needs a matching RemoveListeners call with the same handler, or
        // Save keeps firing on save points.
        MessageDispatcher.AddListener("GAMEPLAY__DUNGEON_SAVE_POINT", Save, true);
    }

    public void RemoveListeners()
    {
        MessageDispatcher.RemoveListener("GAMEPLAY__DUNGEON_SAVE_POINT", Save, true);
    }

    #endregion

    public void SetGameplayData(Dungeon dungeon, WQDungeonActors actors, DungeonGameBoard board, Surfaces surfaces, WQStatusEffects statusEffects, WQArenaWaves arenaWaves)
	{
        m_data.SetGameplayData(dungeon, actors, board, surfaces, statusEffects, arenaWaves);
	}

	/// <summary>
	/// The optional message parameter lets the same method serve as the dispatcher callback and as
	/// a direct call.
	/// </summary>
	private void Save(IMessage message = null)
	{
		// First, refresh the embedded data.
		m_data.RefreshGameplayData();
		// Then save out.
		SaveDataManager.Save(SaveDataManager.DataListNames.NumSharedSaveTypes, this);
	}
}

#endregion

#region Restart

[System.Serializable]
public class WQDungeonRestartSaveData : SaveDataBaseObject
{
	[SerializeField]
	private WQDungeonSaveData m_data;

	public WQDungeonRestartSaveData(WQDungeonSaveData data, bool performInitialSave)
	{
		// The progress save data refreshes its data in place, so sharing one instance would make
		// the restart snapshot drift.
		m_data = new WQDungeonSaveData(data);	// Important to make sure it is a copy.
        
        if (performInitialSave)
            Save();
    }

    public WQDungeonSaveData Data { get { return m_data; }}

    /// <summary>
    /// Writes without any refresh, so the stored state stays as it was copied in the constructor.
    /// </summary>
    private void Save(IMessage message = null)
    {
        SaveDataManager.Save(SaveDataManager.DataListNames.DungeonRestart, this);
    }
}

#endregion
