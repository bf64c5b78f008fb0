/*
 * Debug hooks for a map region, driven by dispatcher messages: unlock every discoverable area,
 * unlock the next one, or fake completion of the current dungeon. The constructor adds the
 * listeners and RemoveListeners removes them; the finalizer also calls it.
 */
using UnityEngine;
using com.ootii.Messages;

public class MapRegionDebug
{
    private readonly MapStateRegion m_stateRegion;
    private MessageDispatcherUtility.Listener[] m_listeners;


    public MapRegionDebug(MapStateRegion regionState)
    {
        m_stateRegion = regionState;

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(new MessageDispatcherUtility.Listener[]{
            new MessageDispatcherUtility.Listener("MAP__DEBUG_UNLOCK_ALL", UnlockAll),
            new MessageDispatcherUtility.Listener("MAP__DEBUG_UNLOCK_NEXT", UnlockNext),
            new MessageDispatcherUtility.Listener("MAP__DEBUG_COMPLETE_DUNGEON", CompleteDungeon),
        });
    }

    ~MapRegionDebug()
    {
        RemoveListeners();
    }

    public void RemoveListeners()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }

    private void CompleteDungeon(IMessage rmessage)
    {
        // Needs a current place that the quest manager recognises as a dungeon. Otherwise it logs
        // an error and sends nothing.
        if (m_stateRegion.CurrentPlaceGO == null || m_stateRegion.QuestManager.IsDungeon(m_stateRegion.CurrentPlaceGO) == false)
        {
            Debug.LogError("You need to be in a dungeon before fake to complete it");
            return;
        }

        MessageDispatcher.SendMessage(this, "GAMEPLAY__DUNGEON_QUEST_TO_MAP", null, EnumMessageDelay.IMMEDIATE);
    }

    private void UnlockNext(IMessage rmessage)
    {
        MapRegionData regionData = WQMapData.RegionDataManager.Region(m_stateRegion.ConfigData.RegionName);
        // Areas are tried in region order, and the loop stops at the first call that returns true.
        // The save runs even when no call does.
        foreach (MapDiscoverableAreaData area in regionData.m_discoverableAreas)
        {
            if (m_stateRegion.DiscoverNewArea(area.name) == true)
            {
                break;
            }
        }

        m_stateRegion.Controller.Save();
    }

    private void UnlockAll(IMessage rmessage)
    {
        MapRegionData regionData = WQMapData.RegionDataManager.Region(m_stateRegion.ConfigData.RegionName);
        foreach (MapDiscoverableAreaData area in regionData.m_discoverableAreas)
        {
            // The return values are ignored: every area is passed in, then one save follows.
            m_stateRegion.DiscoverNewArea(area.name);
        }

        m_stateRegion.Controller.Save();
    }
}
