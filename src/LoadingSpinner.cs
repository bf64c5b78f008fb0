/*
 * A spinner image that fades in and out through an AlphaTransition on its Image. While shown, it
 * rotates in whole steps driven by unscaled time, so it keeps turning when Time.timeScale is zero.
 * Show starts the stepping and Hide stops it only after the fade-out completes.
 */
using DG.Tweening;
using Alvivik;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSpinner : MonoBehaviour
{
    private const float FADE_TIME = 2f;

    /// <summary>
    /// With the defaults, a step comes every 0.8 / 12 ≈ 0.067 s and turns 30°.
    /// </summary>
    public int m_frameCount = 12;
    public float m_spinDuration = 0.8f;

    private float m_dt = 0;

    private AlphaTransition m_transition;

    private bool m_updateSpin;

    private void Start()
    {
        InitTransition();
    }

    private void OnDestroy()
    {
        if ( m_transition != null )
        {
            m_transition.OnDestroy();
        }
    }

    private void Update() {
        // Spin
        if ( m_updateSpin )
        {
            // Unscaled time keeps the spin going while the game's time scale is paused.
            m_dt += Time.unscaledDeltaTime;
            Vector3 angle = transform.localRotation.eulerAngles;
            float zAngle = angle.z;
            float frameTime = m_spinDuration / m_frameCount;

            bool spun = false;
            // Catches up after a long frame: with dt 0.15 s it takes two 30° steps and leaves
            // about 0.017 s for the next frame.
            while ( m_dt > frameTime )
            {
                zAngle -= 360f / m_frameCount;
                m_dt -= frameTime;
                spun = true;
            }

            if ( spun )
            {
                transform.localRotation = Quaternion.Euler( angle.x, angle.y, zAngle );
            }
        }
    }

    private void InitTransition()
    {
        // Lazy, because LoadingScreen can call Show before this object's Start has run.
        if( m_transition == null )
        {
            m_transition = new AlphaTransition( GetComponent<Image>() );
            m_transition.SetOut();
        }
    }

    public void Show( Action onComplete = null )
    {
        m_updateSpin = true;
        InitTransition();
        m_transition.MoveIn( FADE_TIME, 0f, onComplete );
    }

    public void Hide(Action onComplete = null)
    {
        InitTransition();
        m_transition.MoveOut( FADE_TIME, 0f, () =>
        {
            // The spinning stops only once the image has fully faded.
            m_updateSpin = false;
            if( onComplete != null )
            {
                onComplete();
            }
        } );
    }
}
