// Stand-in for the Google Play games manager of the SA package (a sign-in service): the player's
// achievements (steps, unlock, reveal, increment, reset) and leaderboard scores as the service keeps
// them, loads and submissions answered half a second later, and the screens it shows, printed.
// A test sets what the service holds through ServiceAchievements and ServiceScores.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : class, new()
    {
        static T s_instance;
        public static T Instance { get { return s_instance ?? (s_instance = new T()); } }
        internal static void Reset() { s_instance = null; }
    }
}

namespace SA.Android.GMS.Games
{
    public enum GPAchievementState { HIDDEN, REVEALED, UNLOCKED }
    public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
    public enum GPCollectionType { GLOBAL, FRIENDS }

    public class GPAchievement
    {
        public string Id;
        public int CurrentSteps;
        public int TotalSteps;
        public GPAchievementState State = GPAchievementState.HIDDEN;

        public GPAchievement(string id, int totalSteps) { Id = id; TotalSteps = totalSteps; }
    }

    public class GPScore
    {
        public long LongScore;
    }

    public class GPLeaderBoard
    {
        public string Id;
        internal GPScore m_playerScore;

        /// <summary>
        /// Both arguments are ignored here, so every time span and collection give the same loaded
        /// score, whereas the real service keeps a separate score for each.
        /// </summary>
        public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) { return m_playerScore; }
    }

    public class GooglePlayResult
    {
        public bool IsSucceeded;
    }

    public class GP_LeaderboardResult : GooglePlayResult
    {
        public string LeaderboardId;
    }

    public class GooglePlayManager
    {
        /// <summary>What the service holds for the player: achievements by id, best scores by board.</summary>
        public static readonly Dictionary<string, GPAchievement> ServiceAchievements = new Dictionary<string, GPAchievement>();
        public static readonly Dictionary<string, long> ServiceScores = new Dictionary<string, long>();

        static GooglePlayManager()
        {
            EngineLoop.PackageReset += () =>
            {
                ServiceAchievements.Clear(); ServiceScores.Clear();
                ActionScoreSubmited = null; ActionAchievementsLoaded = null; ActionScoresListLoaded = null;
                SA.Common.Pattern.Singleton<GooglePlayManager>.Reset();
            };
        }

        public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
        public static event Action<GooglePlayResult> ActionAchievementsLoaded;
        public static event Action<GooglePlayResult> ActionScoresListLoaded;

        readonly Dictionary<string, GPLeaderBoard> m_boards = new Dictionary<string, GPLeaderBoard>();

        /// <summary>The achievements as last loaded (the service's own entries).</summary>
        public List<GPAchievement> Achievements = new List<GPAchievement>();

        static bool Connected { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }

        static GPAchievement Find(string id)
        {
            // An id the test did not define is a one-step achievement of the service.
            if (!ServiceAchievements.TryGetValue(id, out GPAchievement a)) ServiceAchievements[id] = a = new GPAchievement(id, 1);
            return a;
        }

        public void LoadAchievements()
        {
            EngineLoop.After(0.5f, () =>
            {
                Achievements = new List<GPAchievement>(ServiceAchievements.Values);
                ActionAchievementsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = Connected });
            });
        }

        public void UnlockAchievementById(string id)
        {
            GPAchievement a = Find(id);
            a.CurrentSteps = a.TotalSteps;
            a.State = GPAchievementState.UNLOCKED;
            Debug.Log("[Google Play] achievement unlocked: " + id);
        }

        public void RevealAchievementById(string id)
        {
            GPAchievement a = Find(id);
            if (a.State == GPAchievementState.HIDDEN) a.State = GPAchievementState.REVEALED;
        }

        public void IncrementAchievementById(string id, int steps)
        {
            GPAchievement a = Find(id);
            a.CurrentSteps = Math.Min(a.TotalSteps, a.CurrentSteps + steps);
            if (a.CurrentSteps == a.TotalSteps) a.State = GPAchievementState.UNLOCKED;
            Debug.Log("[Google Play] achievement " + id + " steps " + a.CurrentSteps + "/" + a.TotalSteps);
        }

        public void ResetAllAchievements()
        {
            foreach (GPAchievement a in ServiceAchievements.Values) { a.CurrentSteps = 0; a.State = GPAchievementState.HIDDEN; }
            Debug.Log("[Google Play] achievements reset");
        }

        public void SubmitScoreById(string id, long score, string tag)
        {
            // This stub reports every submission as a success, even with no player signed in,
            // whereas the real service needs a connection.
            EngineLoop.After(0.5f, () =>
            {
                if (!ServiceScores.TryGetValue(id, out long best) || score > best) ServiceScores[id] = score;
                Debug.Log("[Google Play] score " + score + " submitted to " + id);
                ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { IsSucceeded = true, LeaderboardId = id });
            });
        }

        public void LoadPlayerCenteredScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
        {
            // The span, collection and maxResults arguments are ignored here, so each board holds
            // one score, which is 0 when none was submitted.
            EngineLoop.After(0.5f, () =>
            {
                m_boards[id] = new GPLeaderBoard { Id = id, m_playerScore = new GPScore { LongScore = ServiceScores.TryGetValue(id, out long s) ? s : 0 } };
                ActionScoresListLoaded?.Invoke(new GooglePlayResult { IsSucceeded = true });
            });
        }

        public GPLeaderBoard GetLeaderBoard(string id)
        {
            return m_boards.TryGetValue(id, out GPLeaderBoard b) ? b : null;
        }

        public void ShowAchievementsUI() { Debug.Log("[Google Play] achievements screen"); }
        public void ShowLeaderBoardsUI() { Debug.Log("[Google Play] leaderboards screen"); }
        public void ShowLeaderBoardById(string id) { Debug.Log("[Google Play] leaderboard screen: " + id); }
    }
}
