/*
 * Translates map-screen messages into show and hide requests for the new-content banner. Entering
 * menus, dungeons, points or travel sends a hide. Returning to the world map, opening a point,
 * re-enabling dungeon UI or cancelling travel sends a show, some of them with a 0.5 delay. A show
 * is only a request, because IAPNewContentBanner still checks its visited flag before appearing.
 */
using UnityEngine;
using com.ootii.Messages;

public class IAPNewContentBannerMap : MonoBehaviour
{
    private MessageDispatcherUtility.Listener[] m_listeners;

    // UNITY METHODS =========================================================
    void Awake()
    {
        // Hide handlers are listed first, then show handlers, and all of them are removed together
        // in OnDestroy.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("MAP__OPEN_DUNGEON_INVENTORY", Hide),
            new MessageDispatcherUtility.Listener("MAP__OPEN_INVENTORY", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_ENTER_DUNGEON_STATE", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_QUEST_ENTER", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_SHOP_ENTER", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_WARRIORS_ENTER", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_TRAINING_GROUNDS_ENTER", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_ENTER_POINT", Hide),
            new MessageDispatcherUtility.Listener("MAP__POINT_TO_REGION", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_ENTER_WORLD_MAP", Hide),
            new MessageDispatcherUtility.Listener("MAP__ON_LEAVE_WORLD_MAP", Hide),
            new MessageDispatcherUtility.Listener("MAP__DISABLE_UI_ON_DUNGEON_SUCCESS", Hide),
            new MessageDispatcherUtility.Listener("MAP__START_TRAVEL", Hide),

            new MessageDispatcherUtility.Listener("MAP__ON_ENTER_WORLD_MAP_COMPLETED", Show),
            new MessageDispatcherUtility.Listener("MAP__ON_ENTER_REGION", OnEnterRegion),
            new MessageDispatcherUtility.Listener("MAP__ON_POINT_OPENED", Show),
            new MessageDispatcherUtility.Listener("MAP__BACK_TO_POINT", ShowDelayed),
            new MessageDispatcherUtility.Listener("MAP__ALL_WARRIORS_VIEW_CLOSED", ShowDelayed),
            new MessageDispatcherUtility.Listener("MAP__ENABLE_UI_ON_DUNGEON_SUCCESS", Show),
            new MessageDispatcherUtility.Listener("MAP__TRAVEL_CANCELED", Show)
        );
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }

    // ========================================================= UNITY METHODS

    private void Show(IMessage rmessage)
    {
        MessageDispatcher.SendMessage(IAPNewContentBanner.SHOW_NEW_CONTENT, 0.0f);
    }
    
    private void ShowDelayed(IMessage rmessage)
    {
        // Same request as Show, but with a 0.5 delay argument instead of 0.
        MessageDispatcher.SendMessage(IAPNewContentBanner.SHOW_NEW_CONTENT, 0.5f);
    }

    private void Hide(IMessage rmessage)
    {
        // Sent with no delay argument, so hiding uses the dispatcher's default.
        MessageDispatcher.SendMessage(IAPNewContentBanner.HIDE_NEW_CONTENT);
    }

    private void OnEnterRegion(IMessage message)
    {
        // The sender must be a MapStateRegion. The banner is requested only when that region's
        // current event is null or empty, so a region with an event gets no show request.
        MapStateRegion state = message.Sender as MapStateRegion;
        if( string.IsNullOrEmpty(state.Controller.CurrentData.CurrentEvent) )
        {
            MessageDispatcher.SendMessage(IAPNewContentBanner.SHOW_NEW_CONTENT, 0.5f);
        }
    }
}
