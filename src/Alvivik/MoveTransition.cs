/*
 * Animates a RectTransform's anchoredPosition with DOTween, between an in position captured at
 * construction and an out position offset from it. Only one tween runs at a time, because each
 * move and SetOut kills the previous tween first. Each move starts from wherever the target is at
 * that moment, so a move out that is interrupted and reversed comes back from its current spot
 * without jumping.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Alvivik
{
    /// <summary>
    /// Slides a rect transform between the position it has when the transition is made and that
    /// position moved by an offset.
    /// </summary>
    public class MoveTransition
    {
        private readonly RectTransform m_target;
        private readonly Vector2 m_inPosition;
        private readonly Vector2 m_outPosition;
        /// <summary>
        /// Passed to SetUpdate, where true makes the tween ignore Time.timeScale.
        /// </summary>
        private readonly bool m_independentUpdate;
        private Tween m_tween;

        public MoveTransition( RectTransform target, float outOffsetX, float outOffsetY, bool independentUpdate )
        {
            m_target = target;
            // Read once here, so later layout changes to the target do not move the in position.
            m_inPosition = target.anchoredPosition;
            // For example, with an in position of (0, 0) and offsets 0 and -300, the out position
            // is (0, -300).
            m_outPosition = m_inPosition + new Vector2( outOffsetX, outOffsetY );
            m_independentUpdate = independentUpdate;
        }

        public void SetOut()
        {
            Kill();
            m_target.anchoredPosition = m_outPosition;
        }

        public void MoveIn( float time, float delay = 0f, Action onComplete = null )
        {
            Move( m_inPosition, time, delay, onComplete );
        }

        public void MoveOut( float time, float delay = 0f, Action onComplete = null )
        {
            Move( m_outPosition, time, delay, onComplete );
        }

        private void Move( Vector2 position, float time, float delay, Action onComplete )
        {
            Kill();
            Vector2 from = m_target.anchoredPosition;
            // Tweens a float from 0 to 1 and lerps from the captured start to the goal, so the
            // move takes time seconds whatever the distance.
            m_tween = DOTween.To( () => 0f, t => m_target.anchoredPosition = Vector2.Lerp( from, position, t ), 1f, time )
                .SetDelay( delay ).SetUpdate( m_independentUpdate )
                .OnComplete( () => { if( onComplete != null ) onComplete(); } );
        }

        private void Kill()
        {
            if( m_tween != null )
            {
                m_tween.Kill();
            }
        }
    }
}
