/*
 * Handles a dungeon quest on the map: where the camera goes when returning from the title, how
 * rewards are granted, and what follows after a quest ends. Success and failure both refresh the
 * random quests and record completion. Both then move the camera along a path to the interest
 * point closest to the region location. Only success then sends the rate-app message.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.ootii.Messages;

public class MapQuestGenericBehaviour : IMapQuestBehaviour
{
    private MapDungeonQuest m_data;

    public MapQuestGenericBehaviour(MapDungeonQuest data)
    {
        m_data = data;
    }

    public MapDungeonQuest Data { get { return m_data; } }

    public void OnTitleToMap(MapStateRegion state, GameObject target)
    {
        // An unfinished dungeon keeps the given target and hands the camera to touch control. A
        // finished one retargets to the closest interest point and frames the camera between that
        // point and the region location.
        if (Data.DungeonDisplay.IsCompleted == false)
        {
            state.RegionNavigationManager.TargetLoationObject = target;
            state.Controller.CameraController.CurrenCameraMode = MapCameraController.CameraMode.TouchCameraControls;
        }
        else
        {
            state.RegionNavigationManager.TargetLoationObject = state.RegionDiscoveryManager.GetClosestInterestPoint(state.ConfigData.RegionLocation);
            state.InitCameraWith2Locations(state.ConfigData.RegionLocation, state.RegionNavigationManager.TargetLoationObject.transform.position);
        }
    }

    public virtual void OnQuestCompleted(Action<int> onAwardGold)
    {
        WQGameplayData.Rewards.AwardRewards(Data.Quest.DungeonConfig.DungeonData.Rewards, onAwardGold);
    }

    public void OnCompletedPopupClose(MapStateRegion state)
    {
        state.QuestManager.RefreshRandomQuests();
        // Success saves through the region state, while failure below records completion through
        // the quest manager.
        state.CompleteQuestAndSave(true);
        OnQuestCompletedCameraTransition(state, true);
    }

    public void OnQuestFailed(MapStateRegion state)
    {
        state.QuestManager.RefreshRandomQuests();
        state.QuestManager.CompleteCurrentQuest(state.CurrentMapRegionData(), state.Controller.CurrentData.Regions);
        OnQuestCompletedCameraTransition(state, false);
    }

    public virtual void LaunchQuest(List<WQWarriorData> warriorDatas)
    {
        MessageDispatcher.SendMessage(
            this,
            "MAP__GOTO_DUNGEON",
            new WQQuestDungeonCreator(
                quest: Data.Quest,
                dungeonType: Data.DungeonType,
                warriorDataList: warriorDatas,
                isProgressive: true),
            EnumMessageDelay.IMMEDIATE);
    }

    private static void OnQuestCompletedCameraTransition(MapStateRegion regionState, bool showRateApp)
    {
        GameObject target = regionState.RegionDiscoveryManager.GetClosestInterestPoint(regionState.ConfigData.RegionLocation);
        // The navigation target and the end of the camera path are the same interest point.
        regionState.RegionNavigationManager.TargetLoationObject = target;
        regionState.Controller.CameraController.Transition.ToRegionPath(regionState.ConfigData.RegionLocation,
            target.transform.position,
            1f,
            onComplete: () => OnQuestCompletedCameraTransitionDone(regionState, showRateApp),
            cameraSpeedSwifness: 50f,
            cameraTargetSwiftness: 30f);
    }

    private static void OnQuestCompletedCameraTransitionDone(MapStateRegion regionState, bool showRateApp)
    {
        MessageDispatcher.SendMessage(
            "MAP__ENABLE_UI_ON_DUNGEON_SUCCESS",
            0f);

        // Touch control is given back only once the transition has finished.
        regionState.Controller.CameraController.CurrenCameraMode = MapCameraController.CameraMode.TouchCameraControls;

        if (showRateApp)
        {
            MessageDispatcher.SendMessage(
                regionState,
                "MAP__RATE_APP",
                regionState.Controller.CurrentData,
                0f);
        }
    }
}
