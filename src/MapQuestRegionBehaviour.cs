/*
 * Handles a region quest on the map. Completing it grants rewards, regenerates the dungeon's
 * rewards and marks the dungeon not restartable. Closing the completion popup then takes one of
 * two paths. If another area is left, the camera flies to it and the area is discovered. If none
 * is left, the region is finished with save, UI, rate-app and achievement messages. On failure the
 * camera snaps back to the region view.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.ootii.Messages;

public class MapQuestRegionBehaviour : IMapQuestBehaviour
{
    private const float DELAY_ON_AREA_DISCOVERED = 2f;


    private MapDungeonQuest m_data;

    public MapQuestRegionBehaviour(MapDungeonQuest data)
    {
        m_data = data;
    }

    public void OnTitleToMap(MapStateRegion state, GameObject target)
    {
        state.RegionNavigationManager.TargetLoationObject = target;
        state.Controller.CameraController.CurrenCameraMode = MapCameraController.CameraMode.TouchCameraControls;
    }

    public void OnQuestCompleted(Action<int> onAwardGold)
    {
        WQGameplayData.Rewards.AwardRewards(m_data.Quest.DungeonConfig.DungeonData.Rewards, onAwardGold);

        QuestDungeonDataBase dungeonData = m_data.Quest.DungeonConfig.DungeonData;
        // The rewards are regenerated from the dungeon's own difficulty, and afterwards the
        // dungeon cannot be restarted.
        WQGameplayData.Rewards.RefreshQuestRewards(dungeonData.Rewards, dungeonData.QuestDifficulty, 3);
        dungeonData.Restartable = false;
    }

    public void OnCompletedPopupClose(MapStateRegion state)
    {
        state.QuestManager.RefreshRandomQuests();
        CompleteRegionQuest(state);
    }

    public void OnQuestFailed(MapStateRegion state)
    {
        state.QuestManager.RefreshRandomQuests();
        state.RegionNavigationManager.TargetLoationObject = state.CurrentPlaceGO;
        MapCameraController cameraController = state.Controller.CameraController;
        // Both camera steps use time 0. They are nested so the region camera is set only after the
        // jump to the configured transform, and touch control returns after that.
        cameraController.Transition.ToTransform(state.ConfigData.CameraTransform, 0f, () => {

            cameraController.Transition.ToRegionCamera(
                state.ConfigData.RegionLocation,
                time: 0f,
                onComplete: () => cameraController.CurrenCameraMode = MapCameraController.CameraMode.TouchCameraControls,
                cameraSpeedSwifness: 60f,
                cameraTargetSwiftness: 60f);
        });

    }

    public void LaunchQuest(List<WQWarriorData> warriorDatas)
    {
        MessageDispatcher.SendMessage(this, "MAP__GOTO_DUNGEON",
            new WQQuestDungeonCreator(
                quest: m_data.Quest,
                dungeonType: m_data.DungeonType,
                warriorDataList: warriorDatas,
                isProgressive: true), EnumMessageDelay.IMMEDIATE);
    }

    private void CompleteRegionQuest(MapStateRegion state)
    {
        MessageDispatcher.SendMessage(state, AchievementMessages.REGION_QUEST_ACHIEVEMENT, m_data, 0f);

        // A null area means the region has nothing left to discover, so the region-complete branch
        // runs.
        MapDiscoverableAreaData discoveredArea = MapRegionQuestManagerHelper.GetNextRegionQuestArea(m_data);
        if (discoveredArea != null)
        {
            // The position is read once, before the camera moves. It is then reused as the start
            // of the path and for the closest-dungeon lookups afterwards.
            Vector3 currentLocation = state.CurrentPlaceGO.transform.position;
            TransitionCameraToNewlyDiscoveredArea(state, currentLocation, discoveredArea, () => HandleNewAreaDiscovered(state, currentLocation, discoveredArea));
        }
        else
        {
            MapController controller = state.Controller;

            state.CompleteQuestAndSave(false);
            state.CurrentPlaceGO = state.QuestManager.GetClosestDungeon(state.ConfigData.RegionLocation);
            MessageDispatcher.SendMessage("MAP__ENABLE_UI_ON_DUNGEON_SUCCESS", 0f);
            controller.CameraController.CurrenCameraMode = MapCameraController.CameraMode.TouchCameraControls;
            MessageDispatcher.SendMessage(state, "MAP__RATE_APP", controller.CurrentData, 0f);
            MessageDispatcher.SendMessage(state, AchievementMessages.COMPLETE_REGION, new RegionCompleteAchievementData(state.ConfigData.RegionName, controller.CurrentData), 0f);
        }
    }

    private void TransitionCameraToNewlyDiscoveredArea(MapStateRegion state, Vector3 currentLocation,
                                                    MapDiscoverableAreaData discoveredArea, Action onComplete)
    {
        // Targets the area's first point of interest, so the area must have at least one.
        Vector3 target = discoveredArea.m_pointsOfInterest[0].TransformValues.Position;
        state.Controller.CameraController.Transition.ToRegionPath(
                currentLocation,
                target,
                1f,
                onComplete,
                cameraSpeedSwifness: 50f,
                cameraTargetSwiftness: 30);

    }

    private void HandleNewAreaDiscovered(MapStateRegion state, Vector3 currentLocation, MapDiscoverableAreaData discoveredArea)
    {
        // Clicks are blocked while the discovery plays out. The area-discovered message is sent
        // after DELAY_ON_AREA_DISCOVERED.
        MessageDispatcher.SendMessage(UIClickCatcher.DISABLE_UI_CLICK, 0.0f);

        state.CurrentPlaceGO = state.QuestManager.GetClosestDungeon(currentLocation);
        state.DiscoverNewArea(discoveredArea.name);
        // The scene object is found by the name of the area's first point of interest, and it
        // becomes the navigation target.
        GameObject discoveredInterestPoint = state.RegionDiscoveryManager.GetInterestPointByName(discoveredArea.m_pointsOfInterest[0].name);
        state.RegionNavigationManager.TargetLoationObject = discoveredInterestPoint;
        state.CompleteQuestAndSave(false);
        // The closest dungeon is looked up again after the area has been discovered and the quest
        // saved.
        state.CurrentPlaceGO = state.QuestManager.GetClosestDungeon(currentLocation);

        // Only the interest point named MD02 triggers the side-panel button glow.
        if (discoveredInterestPoint.name == "MD02")
        {
            MessageDispatcher.SendMessage(state, EnableSidePanelButtonGlow.ENABLE_SIDE_PANEL_GLOW, new MessageDispatcherBasicTypes.BoolValue(true), 0f);
        }

        MessageDispatcher.SendMessage(state, "MAP__ON_AREA_DISCOVERED", null, DELAY_ON_AREA_DISCOVERED);
    }


}
