// Stand-in for the rate-the-app dialog package (PaperPlaneTools): the rate box, a device dialog. Show
// logs the dialog and applies the player's answer, which the host sets (Later unless it says otherwise).
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public enum Answer { Rate, Later, Never }

        static RateBox s_instance;

        static RateBox()
        {
            EngineLoop.PackageReset += () => s_instance = null;
        }

        public static RateBox Instance { get { return s_instance ?? (s_instance = new RateBox()); } }

        public RateBoxStatistics Statistics { get; } = new RateBoxStatistics();

        /// <summary>The button the player picks when the dialog shows (the host sets it).</summary>
        public Answer PlayerAnswer { get; set; } = Answer.Later;

        public void Show(string title, string message, string rateButton, string postponeButton, string rejectButton)
        {
            Debug.Log("[device] rate dialog '" + title + "': " + message + " [" + rateButton + "] [" + postponeButton + "] [" + rejectButton + "] -> " + PlayerAnswer);
            Statistics.DialogIsRated |= PlayerAnswer == Answer.Rate;
            Statistics.DialogIsRejected |= PlayerAnswer == Answer.Never;
        }
    }

    /// <summary>What the player has answered; kept in PlayerPrefs between starts.</summary>
    public class RateBoxStatistics
    {
        public bool DialogIsRated
        {
            get { return PlayerPrefs.GetInt("RateBox.DialogIsRated") == 1; }
            set { PlayerPrefs.SetInt("RateBox.DialogIsRated", value ? 1 : 0); }
        }
        public bool DialogIsRejected
        {
            get { return PlayerPrefs.GetInt("RateBox.DialogIsRejected") == 1; }
            set { PlayerPrefs.SetInt("RateBox.DialogIsRejected", value ? 1 : 0); }
        }
    }
}
