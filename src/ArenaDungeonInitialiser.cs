/*
 * Carries an arena's room set name, enemy wave sets and rewards from the generator to whatever
 * builds the arena; the constructor sets all three, and the properties only read them.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------------------
public class ArenaDungeonInitialiser {
    [SerializeField] List<WQWaveEnemySet> m_enemies;
    /// <summary>
    /// Both field initialisers run first and are then overwritten by the constructor's arguments,
    /// so a null rewards argument leaves m_rewards null.
    /// </summary>
    [SerializeField] string m_roomSet = "DungeonSet01";
    [SerializeField] List<Reward> m_rewards = new List<Reward>();

    //-------------------------------------------------------------------------------------------------
    public ArenaDungeonInitialiser(string roomSet, List<WQWaveEnemySet> enemies, List<Reward> rewards) {
        m_roomSet = roomSet;
        m_enemies = enemies;
        m_rewards = rewards;
    }

    //-------------------------------------------------------------------------------------------------
    public string RoomSet {
        get {
            return m_roomSet;
        }
    }

    //-------------------------------------------------------------------------------------------------
    public List<WQWaveEnemySet> Enemies {
        get {
            return m_enemies;
        }
    }

    //-------------------------------------------------------------------------------------------------
    public List<Reward> Rewards {
        get {
            return m_rewards;
        }
    }
}
