using System;
using UnityEngine;

/// <summary>
/// Calls an action once after a delay, from its own object, which goes when the call is made or the
/// timer is stopped.
/// </summary>
public class Timer : MonoBehaviour
{
    private float m_timeLeft;
    private Action m_action;

    public static Timer DelayedCall( float seconds, Action action )
    {
        Timer timer = new GameObject( "Timer" ).AddComponent<Timer>();
        timer.m_timeLeft = seconds;
        timer.m_action = action;
        return timer;
    }

    public void StopTimer()
    {
        m_action = null;
        Destroy( gameObject );
    }

    private void Update()
    {
        m_timeLeft -= Time.deltaTime;
        if( m_timeLeft <= 0f && m_action != null )
        {
            Action action = m_action;
            StopTimer();
            action();
        }
    }
}
