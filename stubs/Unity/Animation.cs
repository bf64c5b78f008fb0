// Stand-in for the Unity engine: the legacy Animation component with its AnimationStates, and
// AnimationClip (a ".asset" in Resources gives its length). Nothing is drawn: a clip plays for its
// length in game time, advanced after the Updates of each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_length;
        public float length { get { return m_length; } }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float time { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        /// <summary>The clips in the component's order; a prefab lists them as Resources paths.</summary>
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        List<AnimationState> m_states;
        AnimationState m_playing;

        List<AnimationState> States
        {
            get
            {
                if (m_states == null)
                {
                    m_states = new List<AnimationState>();
                    foreach (AnimationClip clip in m_Animations) m_states.Add(new AnimationState(clip));
                }
                return m_states;
            }
        }

        public bool isPlaying { get { return m_playing != null; } }

        public bool Play(string animation)
        {
            AnimationState state = States.Find(s => s.name == animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            state.time = 0f;
            m_playing = state;
            return true;
        }

        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

        void LateUpdate()
        {
            if (m_playing == null) return;
            m_playing.time += Time.deltaTime;
            if (m_playing.time >= m_playing.length) m_playing = null;
        }
    }
}
