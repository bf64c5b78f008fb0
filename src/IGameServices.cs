using System;
using UnityEngine;

/// <summary>
/// Interface that describes the methods available to interact with the Achievement and Leaderboards services available on mobile.
/// </summary>
public interface IGameServices 
{
    /// <summary>
    /// Initialises the service with the given data. Must be called once a service and data instance have been created.
    /// </summary>
    /// <param name="leaderBoardData">Leader board data.</param>
    /// <param name="achievementData">Achievement data.</param>
    void Initialise(LeaderboardBase [] leaderBoardData, Achievement[] achievementData, System.Action onSignInSuceeded, System.Action onSignInFailed, System.Action onSignedOut);

    /// <summary>
    /// Gets whether we are signed into the given service
    /// </summary>
    /// <value><c>true</c> if signed in; otherwise, <c>false</c>.</value>
    bool SignedIn { get; }

    /// <summary>
    /// Shows the leaderboard with the given ID if possible
    /// </summary>
    /// <param name="leaderboadID">Leaderboad ID.</param>
    void ShowLeaderboard(string leaderboadID);
    
    /// <summary>
    /// Shows all available leaderboards.
    /// </summary>
    void ShowAllLeaderboards();

    /// <summary>
    /// Shows all available achievements if possible
    /// </summary>
    void ShowAchievements();

    /// <summary>
    /// Sets the score in the given leaderboad.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardId">Leaderboard ID.</param>
    void SubmitScore(int score, string leaderboardId);

    /// <summary>
    /// Sets the score in the given leaderboad.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardId">Leaderboard ID.</param>
    void SubmitScore(long score, string leaderboardId);

    /// <summary>
    /// Sets the score in the given leaderboad.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardId">Leaderboard ID.</param>
    void SubmitScore(float score, string leaderboardId);

    /// <summary>
    /// Submits the progress in the given achievement if possible
    /// </summary>
    /// <param name="id">Achievement ID.</param>
    /// <param name="value">Value.</param>
    /// <param name="target">Target.</param>
    void SubmitAchievement(string id, long value, long target);

    /// <summary>
    /// Resets all achievements
    /// </summary>
    void ResetAchievements();

    /// <summary>
    /// Signs in if possible
    /// </summary>
    void SignIn();

    /// <summary>
    /// Signs out if possible
    /// </summary>
    void SignOut();
}
