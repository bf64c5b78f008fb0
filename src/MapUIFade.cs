using System;
using UnityEngine;

/// <summary>
/// Full-screen layer that fades in to hide a change of panels behind it, then fades out again.
/// </summary>
public class MapUIFade : MonoBehaviour
{
    private Alvivik.AlphaTransition m_transition;

    private void Awake()
    {
        m_transition = new Alvivik.AlphaTransition( GetComponent<CanvasGroup>(), 1f );
        m_transition.SetOut();
    }

    public void MoveIn( float time, Action onComplete )
    {
        m_transition.MoveIn( time, 0f, onComplete );
    }

    public void MoveOut( float time )
    {
        m_transition.MoveOut( time );
    }
}
