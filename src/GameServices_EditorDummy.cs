using System;
using UnityEngine;

using SA.Android.GMS.Games;

using SA.IOS.GameKit;

/// <summary>
/// Dummy service to allow interaction in the editor.
/// Will log the actions which would be taken on the release platform.
/// </summary>
public class GameServices_EditorDummy : IGameServices
{
    /// <summary>
    /// Stored by Initialise and invoked from SignIn and SignOut; each is null-checked before use,
    /// so Initialise may be skipped or given nulls.
    /// </summary>
    private System.Action m_onSignInSuceeded;
    private System.Action m_onSignInFailed;
    private System.Action m_onSignedOut;
    private bool m_signedIn;

    /// <summary>
    /// Off by default, so every Log call below is silent; only Debug.LogError in SignIn and SignOut
    /// always reaches the console.
    /// </summary>
    private bool m_enableLogs = false;


    #region IGameService

    public bool SignedIn { get { return m_signedIn; } }

    /// <summary>
    /// Initialise the class. Must be called after creation of service and the given leader board and achievement data. Will setup delegates to 
    /// handle success and/or failure of actions.
    /// </summary>
    /// <param name="leaderBoardData">Leader board data.</param>
    /// <param name="achievementData">Achievement data.</param>
    public void Initialise(LeaderboardBase[] leaderBoardData, Achievement[] achievementData, System.Action onSignedIn, System.Action onSignInFailed, System.Action onSignedOut)
    {
        Log("GameServices::Initialised");
        m_onSignInSuceeded = onSignedIn;
        m_onSignInFailed = onSignInFailed;
        m_onSignedOut = onSignedOut;
    }
    
    /// <summary>
    /// Attempt to show a leader board with the given ID if possible. Must be signed into service already
    /// </summary>
    public void ShowLeaderboard(string leaderboadID)
    {
        Log("GameServices::ShowLeaderboard");
    }

    /// <summary>
    /// Attempt to show all leader boards defined if possible. Must be signed into service already
    /// </summary>
    public void ShowAllLeaderboards()
    {
        Log("GameServices::ShowAllLeaderboards");
    }
    
    /// <summary>
    /// Attempt to show all achievements if possible. Must be signed into service already
    /// </summary>
    public void ShowAchievements()
    {
        Log("GameServices::ShowAchievements");
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(int score, string leaderboardId)
    {
        _SubmitScore<int>(score, leaderboardId);
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(long score, string leaderboardId)
    {
        _SubmitScore<long>(score, leaderboardId);
    }

    /// <summary>
    /// Submits the given score for the given leader board if possible. Must be signed into service already
    /// </summary>
    /// <param name="score">Score.</param>
    public void SubmitScore(float score, string leaderboardId)
    {
        _SubmitScore<float>(score, leaderboardId);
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
        // Mirrors the platform services, which drop progress while signed out, so editor logs
        // match what the device would send.
        if (m_signedIn)
        {
            Log("GameServices::SubmitAchievement: " + value.ToString() + "(target " + target.ToString() + ") for " + id);
        }
    }

    /// <summary>
    /// Resets all achievements in the service if possible. Must be signed in to service already
    /// </summary>
    public void ResetAchievements()
    {
        if (m_signedIn)
        {
            Log("GameServices::ResetAchievements - success");
        }
    }

    /// <summary>
    /// Signs in to the given service if possible after setting up methods to handle success and/ failure.
    /// </summary>
    public void SignIn()
    {
        // Sign-in always succeeds in the editor when signed out; a second call raises the failure
        // callback instead of success, which lets the failure path be exercised.
        if (!m_signedIn)
        {
            m_signedIn = true;
            Log("GameServices::SignIn: sign in success");

            if (m_onSignInSuceeded != null)
            {
                m_onSignInSuceeded();
            }
        }
        else
        {
            Debug.LogError("GameServices::SignIn: trying to sign in when already signed in");

            if(m_onSignInFailed != null)
            {
                m_onSignInFailed();
            }
        }
    }

    /// <summary>
    /// Signs out of the service if signed in.
    /// </summary>
    public void SignOut()
    {
        // Signing out while already signed out logs an error but does not fire any callback.
        if (m_signedIn)
        {
            m_signedIn = false;
            Log("GameServices::SignOut: sign out success");

            if (m_onSignedOut != null)
            {
                m_onSignedOut();
            }
        }
        else
        {
            Debug.LogError("GameServices::SignOut: trying to sign out when not signed in");
        }
    }
    #endregion

    #region Helper methods

    /// <summary>
    /// Shared by the int, long and float overloads; ToString on the generic value keeps the logged
    /// text in each type's own format.
    /// </summary>
    private void _SubmitScore<ScoreType>(ScoreType score, string leaderboardId)
    {
        if (m_signedIn)
        {
            Log("GameServices::SubmitScore: " + score.ToString() + " for " + leaderboardId);
        }
    }
    
    // Handles sending descriptive debug messages to the log when required.
    private void Log(string value)
    {
        if(m_enableLogs)
        {
            Debug.Log(value);
        }
    }

    #endregion
}
