/*
 * Assembles an arena dungeon's setup from game-wide data: the default room set's name, arena
 * rewards picked for the requested number of reward waves, and a sorted list of enemy wave sets.
 * Enemy choice starts from the enemies encountered across all regions. If there are none, it logs
 * a warning and falls back to default and current-region instances. Otherwise the encountered list
 * is weighted toward the current region.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------------------
public static class ArenaDungeonDataGeneration {
    //-------------------------------------------------------------------------------------------------
    public static ArenaDungeonInitialiser Generate(MapRegionData currentRegion, List<MapRegionConfigData> allRegions, int numRewardWaves) {
        string roomSet = WQGameplayData.GeneratedDungeonSettings.DefaultRoomSet.RoomSetName;
        List<Reward> rewards = WQGameplayData.Rewards.PickArenaRewards(numRewardWaves);
        List<WQWaveEnemySet> enemies = ChooseEnemies(currentRegion, allRegions);

        return new ArenaDungeonInitialiser(roomSet, enemies, rewards);
    }

    //-------------------------------------------------------------------------------------------------
    private static List<WQWaveEnemySet> ChooseEnemies(MapRegionData currentRegion, List<MapRegionConfigData> allRegions) {
        List<WQEnemyActorInstance> encounteredEnemies = DungeonDataGenerationUtilty.EncounteredEnemies(allRegions);
        if (encounteredEnemies.Count == 0) {
            Debug.LogWarning("Failed to find any encountered enemies (ones that the player has seen in region quests).  Arenas should not be created until the player has completed the first region quest in a region");
            encounteredEnemies = WQGameplayData.GlobalEnemyInstancesData.GetDefaultAndForRegionInstances(currentRegion);
        } else {
            DungeonDataGenerationUtilty.WeightedFilterForCurrentRegion(encounteredEnemies, currentRegion, 0f);
        }
        
        // Only wave sets built entirely from the chosen enemies qualify, and the list is sorted in
        // place before being returned.
        var usableWaves = WQGameplayData.WaveEnemySets.SetsThatExclusivelyContain(encounteredEnemies);
        WQDungeonEnemyComparision.Sort(usableWaves);

        return usableWaves;
    }
}
