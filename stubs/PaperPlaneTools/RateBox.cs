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

    public class RateBoxStatistics
    {
        public bool DialogIsRated { get; set; }
        public bool DialogIsRejected { get; set; }
    }
}
