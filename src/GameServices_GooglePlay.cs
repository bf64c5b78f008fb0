using System;
using System.Collections.Generic;
using UnityEngine;

using SA.Android.GMS.Games;

/// <summary>
/// Used to interact with Google Plays achievement and leadership boards. Provides a consistent method to allow mutliple services without
/// having to provide the separate service requirements externally.
/// </summary>
public class GameServices_GooglePlay : IGameServices
{
    /// <summary>
    /// Sentinel passed through m_leaderboardToShow to mean every leaderboard, so a real leaderboard
    /// ID must never equal "all".
    /// </summary>
    private static string ALL_LEADERBOARDS = "all";

    private LeaderboardBase[] m_leaderboardData;
    private Achievement[] m_achievementData;

    private System.Action m_onSignInSuceeded;
    private System.Action m_onSignInFailed;
    private System.Action m_onSignedOut;

    // Controls flow when signing into services; needs to be reset whenever quitting the game.
    private bool m_previouslyConnectedThisSession = false;
    private bool m_achievementsLoaded = false;
    private string m_leaderboardToShow = string.Empty;
    private GP_ConnectionResultCode m_previousConnectionResultCode;
    private bool m_pendingAchievementsShow = false;

    /// <summary>
    /// Declared but not read or written in this class.
    /// </summary>
    private Dictionary<string, long> m_achievementValueInService = new Dictionary<string, long>();

    #region IGameService

    public bool SignedIn
    {
        get
        {
            return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
        }
    }

    /// <summary>
    /// Initialise the class. Must be called after creation of service and the given leader board and achievement data. Will setup delegates to 
    /// handle success and/or failure of actions.
    /// </summary>
    /// <param name="leaderBoardData">Leader board data.</param>
    /// <param name="achievementData">Achievement data.</param>
    public void Initialise(LeaderboardBase[] leaderBoardData, Achievement[] achievementData, System.Action onSignedIn, System.Action onSignInFailed, System.Action onSignedOut)
    {
        m_leaderboardData = leaderBoardData;
        m_achievementData = achievementData;

        m_onSignInSuceeded = onSignedIn;
        m_onSignInFailed = onSignInFailed;
        m_onSignedOut = onSignedOut;

        GooglePlayConnection.ActionPlayerConnected += OnConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.ActionAchievementsLoaded += OnAchievmentsLoaded;
        GooglePlayManager.ActionScoresListLoaded += OnLeaderBoardsLoaded;

        // If somehow connected already, manually trigger success.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnConnected();
        }
    }

    /// <summary>
    /// Attempt to show a leader board with the given ID if possible. Must be signed into service already
    /// </summary>
    public void ShowLeaderboard(string leaderboadID)
    {
        _Show(leaderboadID);
    }

    /// <summary>
    /// Attempt to show all leader boards defined if possible. Must be signed into service already
    /// </summary>
    public void ShowAllLeaderboards()
    {
        _Show(ALL_LEADERBOARDS);
    }

    /// <summary>
    /// Attempt to show all achievements if possible. Must be signed into service already
    /// </summary>
    public void ShowAchievements()
    {
        if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            // The UI opens later from OnConnected on a reconnect, or from OnAchievmentsLoaded on
            // the first connection of the session.
            m_pendingAchievementsShow = true;
            GooglePlayConnection.Instance.Connect();
        }
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(int score, string leaderboardId)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardId, score, string.Empty);
        }
    }

    public void SubmitScore(long score, string leaderboardId)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardId, score, string.Empty);
        }
    }

    public void SubmitScore(float score, string leaderboardId)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            // Floats are stored as hundredths because this call takes a whole number; 12.346
            // becomes 1235, and OnLeaderBoardsLoaded divides by 100 to read it back.
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardId, Mathf.RoundToInt(score * 100.0f), string.Empty);
        }
    }

    /// <summary>
    /// Submits progress in the given achievement shown by the value and complete when the value is greater than or equal to the given target. 
    /// Must be signed in to service already. Will unlock the achievement instantly if already unlocked in service.
    /// </summary>
    /// <param name="id">Achievement ID.</param>
    /// <param name="value">Value of achievement.</param>
    /// <param name="target">Value at which achievements will complete.</param>
    public void SubmitAchievement(string id, long value, long target)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            // A target of 1 is treated as a one-shot achievement: unlock and reveal once value
            // reaches it, with no step counting.
            if(target == 1)
            {
                if(value >= target)
                {
                    SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById(id);
                    SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.RevealAchievementById(id);
                }
            }
            else
            {
                // Needs the list filled by LoadAchievements; before it loads, or for an unknown
                // ID, nothing is sent.
                GPAchievement a = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.Achievements.Find(delegate (GPAchievement data) { return data.Id == id; });

                if (a != null)
                {
                    // The service only accepts increments, so just the difference from its stored
                    // steps is sent; value 7 against 4 stored sends 3, and a value at or below
                    // stored sends nothing. The cast keeps only the low 32 bits of value.
                    int steps = (int)value - a.CurrentSteps;

                    if (steps > 0)
                    {
                        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.IncrementAchievementById(id, steps);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets all achievements in the service if possible. Must be signed in to service already
    /// </summary>
    public void ResetAchievements()
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ResetAllAchievements();
        }
    }

    /// <summary>
    /// Signs in to the given service if possible after setting up methods to handle success and/ failure.
    /// </summary>
    public void SignIn()
    {
        GooglePlayConnection.Instance.Connect();
    }

    /// <summary>
    /// Signs out of the service if signed in.
    /// </summary>
    public void SignOut()
    {
        GooglePlayConnection.Instance.Disconnect();
    }

    #endregion IGameService

    #region Helper methods

    // Attempts to show the given leaderboard after connecting. Will sign in before attempting if required.
    private void _Show(string leaderboard)
    {
        m_leaderboardToShow = leaderboard;

        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            _ShowLeaderboard(m_leaderboardToShow);
        }
        else
        {
            GooglePlayConnection.Instance.Connect();
        }
    }
    
    /// <summary>
    /// Opens the given leader board
    /// </summary>
    /// <param name="leaderboard">Leaderboard id</param>
    private void _ShowLeaderboard(string leaderboard)
    {
        // Empty means no request is pending, for example after Reset, so nothing opens.
        if (!string.IsNullOrEmpty(leaderboard))
        {
            if (leaderboard == ALL_LEADERBOARDS)
            {
                SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
            }
            else
            {
                SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(leaderboard);
            }
        }

        // clean up for next attempt
        Reset();
    }

    // Resets game service information
    private void Reset()
    {
        m_leaderboardToShow = string.Empty;
    }

    #endregion

    #region Callbacks

    private void OnConnected()
    {
        // A reconnect submits no scores, so a leaderboard asked for while signed out opens here.
        if(m_previouslyConnectedThisSession)
        {
            _ShowLeaderboard(m_leaderboardToShow);
        }
        // Local scores are pushed before scores and achievements are loaded so the loaded values
        // include what this device holds.
        if(!m_previouslyConnectedThisSession)
        {
            SubmitScores();
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.LoadAchievements();
            LoadScores();
            m_previouslyConnectedThisSession = true;
        }
        else if(m_pendingAchievementsShow)
        {
            m_pendingAchievementsShow = false;
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
        }
        if(m_onSignInSuceeded != null)
        {
            m_onSignInSuceeded();
        }
    }

    private void OnDisconnected()
    {
        if(m_onSignedOut != null)
        {
            m_onSignedOut();
        }
    }

    private void OnConnectionResult(GooglePlayConnectionResult result)
    {
        m_previousConnectionResultCode = result.code;

        if (m_previousConnectionResultCode != GP_ConnectionResultCode.SUCCESS)
        {
            // A failed sign-in drops the leaderboard or achievements request it was made for, so a
            // later sign-in does not open it.
            Reset();
            m_pendingAchievementsShow = false;
            // Invoked without a null check, unlike the other callbacks, so Initialise must receive
            // a non-null onSignInFailed.
            m_onSignInFailed();
        }
    }

    private void OnAchievmentsLoaded(GooglePlayResult result)
    {
        // Guarded so local achievement data is pushed once per instance, even if achievements are
        // loaded again.
        if(!m_achievementsLoaded && result.IsSucceeded)
        {
            m_achievementsLoaded = true;

            foreach(Achievement a in m_achievementData)
            {
                a.Submit();
            }

            if(m_pendingAchievementsShow)
            {
                m_pendingAchievementsShow = false;
                SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
            }
        }
    }

    private void OnLeaderBoardsLoaded(GooglePlayResult res)
    {
        foreach(LeaderboardBase l in m_leaderboardData)
        {
            GPLeaderBoard b = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.GetLeaderBoard(l.ID);

            if (b != null)
            {
                GPScore s = b.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);

                // Only int and float leaderboards are refreshed; any other score type is left
                // untouched.
                if(l is Leaderboard<int>)
                {
                    (l as Leaderboard<int>).Refresh((int)s.LongScore);
                }
                else if (l is Leaderboard<float>)
                {
                    // Reverses the hundredths scaling used when submitting floats; a stored 1235
                    // reads back as 12.35.
                    (l as Leaderboard<float>).Refresh(s.LongScore / 100.0f);
                }
            }
        }
    }

    private void SubmitScores()
    {
        if (m_leaderboardData != null)
        {
            foreach (LeaderboardBase l in m_leaderboardData)
            {
                l.SubmitScore();
            }
        }
    }

    private void LoadScores()
    {
        if (m_leaderboardData != null)
        {
            foreach (LeaderboardBase l in m_leaderboardData)
            {
                // The last argument asks for 5 entries around the player; only the player's own
                // all-time global score is read afterwards.
                SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.LoadPlayerCenteredScores(l.ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 5);
            }
        }
    }

    // After submitting score to leaderboard (internal check of which leaderboard has completed or not). Check if user wants to view LB and hence
    // open it or not.
    private void OnScoreSubmited(GP_LeaderboardResult result)
    {
        // A leaderboard requested before the session's first connection is opened once a score
        // submission completes after connecting.
        if(!string.IsNullOrEmpty(m_leaderboardToShow))
        {
            _Show(m_leaderboardToShow);
        }
    }

    #endregion
}
