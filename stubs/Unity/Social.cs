// Stand-in for Unity's Social API as backed by Game Center (SA.IOS.GameKit.GameCenter): authenticate
// the local user, report scores and achievement progress, show the service's screens (printed).
// Answers arrive half a second later.
using System;
using SA.IOS.GameKit;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get { return GameCenter.Authenticated; } }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[Game Center] sign-in screen");
            EngineLoop.After(0.5f, () =>
            {
                GameCenter.Authenticated = GameCenter.PlayerSignsIn;
                Debug.Log("[Game Center] " + (GameCenter.Authenticated ? "signed in" : "sign-in cancelled"));
                callback(GameCenter.Authenticated);
            });
        }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            EngineLoop.After(0.5f, () =>
            {
                // Keeps the score if it beats the stored best, whether or not the user is signed
                // in; only the callback's argument reflects sign-in. The real Game Center service
                // rejects reports from a player who is not authenticated.
                if (!GameCenter.Scores.TryGetValue(board, out long best) || score > best) GameCenter.Scores[board] = score;
                Debug.Log("[Game Center] score " + score + " reported to " + board);
                callback(GameCenter.Authenticated);
            });
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            EngineLoop.After(0.5f, () =>
            {
                if (!GameCenter.Progress.TryGetValue(id, out double best) || progress > best) GameCenter.Progress[id] = progress;
                Debug.Log("[Game Center] achievement " + id + " at " + progress + "%");
                callback(GameCenter.Authenticated);
            });
        }

        public static void ShowAchievementsUI() { Debug.Log("[Game Center] achievements screen"); }
        public static void ShowLeaderboardUI() { Debug.Log("[Game Center] leaderboards screen"); }
    }
}
