using System;
using UnityEngine;

using SA.IOS.GameKit;

/// <summary>
/// iOS game services. Manages Game Center (leaderboards, achievements, signing into services.). Allows up to easily swap between
/// services when using this codebase more widely across platforms. This service implements the game services interface.
/// </summary>
public class GameServices_iOS : IGameServices
{
    private static string ALL_LEADERBOARDS = "all";

    private LeaderboardBase[] m_leaderboardData;
    private Achievement[] m_achievementData;

    private System.Action m_onSignInSuceeded;
    private System.Action m_onSignInFailed;

    /// <summary>
    /// Set when achievements are requested before authentication; SubmitAchievements clears it and
    /// opens the UI after a successful sign-in, and a failed sign-in clears it.
    /// </summary>
    private bool m_pendingAchievementsShow = false;

    private string m_leaderboardToShow = string.Empty;

    #region IGameService

    /// <summary>
    /// Reads Unity's Social local user rather than any state kept here.
    /// </summary>
    public bool SignedIn { get { return UnityEngine.Social.localUser.authenticated; } }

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

        // Game Center sign in handled via per action handler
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
        if (UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ShowAchievementsUI();
        }
        else
        {
            m_pendingAchievementsShow = true;
            UnityEngine.Social.localUser.Authenticate(HandleAuthenticationComplete);
        }
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(int score, string leaderboardId)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ReportScore(score, leaderboardId, HandleScoreSubmited);
        }
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(long score, string leaderboardId)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ReportScore(score, leaderboardId, HandleScoreSubmited);
        }
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(float score, string leaderboardId)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            // The fraction is truncated, not scaled: 12.9 is reported as 12, unlike the hundredths
            // used on Android.
            UnityEngine.Social.ReportScore((long)score, leaderboardId, HandleScoreSubmited);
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
        // Zero or negative progress is never reported.
        if (UnityEngine.Social.localUser.authenticated && value > 0)
        {
            // Reported as a percentage capped at 100; value 3 of target 4 gives 75, and 6 of 4
            // gives 100. A target of 0 with a positive value gives infinity before the cap, so
            // 100.
            double prog = Mathf.Min(((float)value / (float)target) * 100, 100.0f);
            UnityEngine.Social.ReportProgress(id, prog, HandleAchievementSubmited);
        }
    }
    
    /// <summary>
    /// Resets all achievements in the service if possible. Must be signed in to service already
    /// </summary>
    public void ResetAchievements()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
        }
    }

    /// <summary>
    /// Signs in to the given service if possible after setting up methods to handle success and/ failure.
    /// </summary>
    public void SignIn()
    {
        if(!UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.localUser.Authenticate(HandleAuthenticationComplete);
        }
    }

    /// <summary>
    /// Signs out of the service if signed in.
    /// </summary>
    public void SignOut()
    {
    }

    #endregion

    #region Helper methods

    // Attempts to show the given leaderboard after connecting. Will sign in before attempting if required.
    private void _Show(string leaderboard)
    {
        m_leaderboardToShow = leaderboard;

        if (UnityEngine.Social.localUser.authenticated)
        {
            _ShowLeaderboard(m_leaderboardToShow);
        }
        else
        {
            UnityEngine.Social.localUser.Authenticate(HandleAuthenticationComplete);
        }
    }

    private void _ShowLeaderboard(string leaderboard)
    {
        if (!string.IsNullOrEmpty(leaderboard))
        {
            // Opens the general leaderboard UI whichever ID is requested, including the "all"
            // sentinel.
            UnityEngine.Social.ShowLeaderboardUI();
        }

        // clean up for next attempt
        Reset();
    }

    // Resets game service information
    private void Reset()
    {
        m_leaderboardToShow = string.Empty;
    }

    // Iterates over each leaderboard and submits the local user's high score.
    private void SubmitScores()
    {
        if(m_leaderboardData != null)
        {
            foreach(LeaderboardBase l in m_leaderboardData)
            {
                l.SubmitScore();
            }
        }
    }

    // Iterates over each achievement and submits the current level of completeness if not already complete
    // Opens achievement UI if Show ahs been pressed while not signed in.
    private void SubmitAchievements()
    {
        if(m_achievementData != null)
        {
            foreach(Achievement a in m_achievementData)
            {
                a.Submit();
            }
        }

        // Runs after the achievements are submitted so the UI shows the progress just sent.
        if(m_pendingAchievementsShow)
        {
            m_pendingAchievementsShow = false;
            UnityEngine.Social.ShowAchievementsUI();
        }
    }

    #endregion

    #region Callbacks

    // Handles Game Center authentication using the Unity API. Submits scores and achievements on success
    private void HandleAuthenticationComplete(bool success)
    {
        if (success)
        {
            // Every successful sign-in resubmits all scores and achievements, since no
            // first-connection flag is kept here.
            SubmitScores();
            SubmitAchievements();

            if(m_onSignInSuceeded != null)
            {
                m_onSignInSuceeded();
            }
        }
        else
        {
            // Clears any leaderboard or achievements request so a failed sign-in does not open it
            // after a later score report or sign-in.
            Reset();
            m_pendingAchievementsShow = false;

            if(m_onSignInFailed != null)
            {
                m_onSignInFailed();
            }
        }
    }

    private void HandleScoreSubmited(bool success)
    {
        if (success)
        {
            // Submits opening of the leaderboard after submitting score
            ShowLeaderboard(m_leaderboardToShow);
        }
    }

    private void HandleAchievementSubmited(bool success)
    {

    }

    #endregion
}
