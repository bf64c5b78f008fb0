/*
 * Listens for a rate-app message that carries map config. Once one dungeon area in one region is
 * completed, it shows a rate dialog on a countdown kept in player preferences. Awake registers the
 * listener and OnDestroy removes it. The counter is reset to three after each dialog and drops by
 * one on each later message; -1 stops it.
 */
using System.Linq;
using UnityEngine;
using PaperPlaneTools;
using com.ootii.Messages;
using I2.Loc;

public class WQRateApp : MonoBehaviour
{
    const string REGION_NAME = "Middenland";
    const string AREA_NAME = "MD03";
    const string DESCRIPTION = "Online/ANDROID_RATE_POPUP_DESCRIPTION";
    const string TITLE = "Online/RATE_POPUP_TITLE";
    const string RATE = "Online/RATE_POPUP_RATE";
    const string NORATE = "Online/RATE_POPUP_NORATE";
    const string LATER = "Online/RATE_POPUP_LATER";

    const int NO_RATE_VALUE = -1;
    const int REMINDER_DUNGEONS = 3;

    MessageDispatcherUtility.Listener[] m_listeners;

    void Awake()
    {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
           new MessageDispatcherUtility.Listener("MAP__RATE_APP", RateApp)
        );
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }

    void RateApp(IMessage message)
    {
        var config = message.Data as MapConfigData;

        var region = config.Regions.First(a => a.RegionName == REGION_NAME);
        if (region.RegionQuests.Any(a => a.Area == AREA_NAME))
        {
            // check dungeon completed
            var dungeon = region.RegionQuests.First(a => a.Area == AREA_NAME);
            if (dungeon != null && dungeon.DungeonDisplay.IsCompleted)
            {
                int counter = PlayerPreferencesManager.GetRateAppReminder();

                // Example: a dialog sets the counter to 3, and three messages take it to 0. The
                // next message shows the dialog again. If the dialog was rated or rejected, a 0
                // counter drops to -1 and stays there.
                if (counter == 0 && !RateBox.Instance.Statistics.DialogIsRated && !RateBox.Instance.Statistics.DialogIsRejected)
                {
                    RateBox.Instance.Show(LocalizationManager.GetTermTranslation(TITLE), LocalizationManager.GetTermTranslation(DESCRIPTION), LocalizationManager.GetTermTranslation(RATE), LocalizationManager.GetTermTranslation(LATER), LocalizationManager.GetTermTranslation(NORATE));
                    SetReminder();
                }
                else if (counter != NO_RATE_VALUE)
                {
                    PlayerPreferencesManager.SetRateAppReminder(counter - 1);
                }

            }
        }
    }

    void SetReminder()
    {
        PlayerPreferencesManager.SetRateAppReminder(REMINDER_DUNGEONS);
    }
}
