/*
 * Runs leaderboards through caller-supplied delegates, with a non-generic base so boards of
 * different score types can be submitted alike.
 */
using System;
using UnityEngine;

public abstract class LeaderboardBase
{
    public string ID;
    public abstract void SubmitScore();
}

/// <summary>
/// A leaderboard client.
/// </summary>
public class Leaderboard<ScoreType> : LeaderboardBase
{
    public Leaderboard(string id, Func<ScoreType> scoreFromGame, Action<ScoreType> setScoreInGameIfGreater, Action<ScoreType, string> submitScoreToService, Action<Action<ScoreType, ScoreType>> attachToScoreChanged)
    {
        ID = id;
        m_scoreFromGame = scoreFromGame;
        m_setScoreInGameIfGreater = setScoreInGameIfGreater;
        SubmitScoreToService = submitScoreToService;
        // Called once here, so the hook must be non-null; on every score change the current game
        // score is submitted and the two passed values are ignored.
        attachToScoreChanged(DummyParameterSubmit);
    }

    Func<ScoreType> m_scoreFromGame;
    Action<ScoreType> m_setScoreInGameIfGreater;

    Action<ScoreType, string> SubmitScoreToService;

    public override void SubmitScore()
    {
        // The ID is passed along so one submit delegate can serve several boards.
        SubmitScoreToService(m_scoreFromGame(), ID);
    }


    
    public void Refresh(ScoreType serviceScore)
    {
        // Hands the service's score to the supplied setter, which decides whether the game score
        // changes.
        m_setScoreInGameIfGreater(serviceScore);
    }

    private void DummyParameterSubmit(ScoreType dummy, ScoreType dummy2)
    {
        SubmitScore();
    }
}
