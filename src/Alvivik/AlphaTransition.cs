/*
 * Fades a canvas group or a UI graphic with DOTween, keeping at most one running tween per
 * transition. Each move, and SetOut, kills the running tween before starting or setting anything,
 * and OnDestroy kills it too.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alvivik
{
    /// <summary>
    /// Fades a canvas group or an image between transparent and its shown alpha, on unscaled time.
    /// A negative shown alpha means the alpha the target has when the transition is made.
    /// </summary>
    public class AlphaTransition
    {
        private readonly CanvasGroup m_canvasGroup;
        private readonly Graphic m_graphic;
        private readonly float m_inAlpha;
        private Tween m_tween;

        public AlphaTransition( CanvasGroup target, float inAlpha = -1f )
        {
            m_canvasGroup = target;
            // The shown alpha is fixed here: a group at 0.8 with the default -1 later fades in to
            // 0.8, whatever its alpha is by then.
            m_inAlpha = inAlpha < 0f ? target.alpha : inAlpha;
        }

        public AlphaTransition( Graphic target, float inAlpha = -1f )
        {
            m_graphic = target;
            m_inAlpha = inAlpha < 0f ? target.color.a : inAlpha;
        }

        public void SetOut()
        {
            Kill();
            SetAlpha( 0f );
        }

        public void MoveIn( float time, float delay = 0f, Action onComplete = null )
        {
            Move( m_inAlpha, time, delay, onComplete );
        }

        public void MoveOut( float time, float delay = 0f, Action onComplete = null )
        {
            Move( 0f, time, delay, onComplete );
        }

        public void OnDestroy()
        {
            Kill();
        }

        private void Move( float alpha, float time, float delay, Action onComplete )
        {
            // A killed tween does not reach its OnComplete, so a move that replaces another drops
            // the earlier callback.
            Kill();
            Tweener tween = m_canvasGroup != null ? m_canvasGroup.DOFade( alpha, time ) : m_graphic.DOFade( alpha, time );
            // SetUpdate(true) runs the fade on unscaled time, so it still plays while
            // Time.timeScale is 0.
            m_tween = tween.SetDelay( delay ).SetUpdate( true ).OnComplete( () =>
            {
                if( onComplete != null )
                {
                    onComplete();
                }
            } );
        }

        private void Kill()
        {
            if( m_tween != null )
            {
                m_tween.Kill();
                m_tween = null;
            }
        }

        private void SetAlpha( float alpha )
        {
            if( m_canvasGroup != null )
            {
                m_canvasGroup.alpha = alpha;
            }
            else
            {
                // Color is a struct, so it is copied, changed and written back.
                Color color = m_graphic.color;
                color.a = alpha;
                m_graphic.color = color;
            }
        }
    }
}
