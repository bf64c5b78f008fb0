// Stand-in for the tween package (DG.Tweening): float tweens run by the frames, with delay, easing,
// unscaled-time updates, completion callbacks and kill by target; the fade shortcuts build on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these four eases exist here, while the package's Ease has many more (sine, cubic,
    /// elastic, bounce and others). OutQuad, the package's default, is the one that the default
    /// case in Evaluate gives.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }

    public class Tween
    {
        internal float m_duration, m_delay, m_elapsed;
        internal bool m_independentUpdate, m_started, m_active = true;
        internal Ease m_ease = Ease.OutQuad;
        internal object m_target;
        internal TweenCallback m_onComplete;
        internal Action m_onStart;
        internal Action<float> m_apply;

        public void Kill(bool complete = false)
        {
            if (!m_active) return;
            if (complete) { Begin(); m_apply(1f); }
            m_active = false;
            if (complete) m_onComplete?.Invoke();
        }

        void Begin()
        {
            if (m_started) return;
            m_started = true;
            m_onStart?.Invoke();
        }

        internal void Advance(float dt)
        {
            if (m_delay > 0f)
            {
                m_delay -= dt;
                if (m_delay > 0f) return;
                dt = -m_delay;
            }
            Begin();
            m_elapsed += dt;
            float t = m_duration <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
            m_apply(Evaluate(t));
            if (t >= 1f)
            {
                m_active = false;
                m_onComplete?.Invoke();
            }
        }

        float Evaluate(float t)
        {
            switch (m_ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_independentUpdate = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.PackageUpdate += Update;
            EngineLoop.PackageReset += () => s_tweens.Clear();
        }

        /// <summary>Tweens a float from the getter's value when it starts (after its delay) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new Tweener { m_duration = duration };
            float start = 0f;
            tween.m_onStart = () => start = getter();
            tween.m_apply = t => setter(start + (endValue - start) * t);
            s_tweens.Add(tween);
            return tween;
        }

        public static int Kill(object target, bool complete = false)
        {
            var killed = s_tweens.Where(t => t.m_active && Equals(t.m_target, target)).ToList();
            foreach (Tween t in killed) t.Kill(complete);
            return killed.Count;
        }

        static void Update()
        {
            foreach (Tween t in s_tweens.ToList())
                if (t.m_active) t.Advance(t.m_independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            s_tweens.RemoveAll(t => !t.m_active);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration).SetTarget(target);
        }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration).SetTarget(target);
        }
    }
}
