// Stand-in for the Unity engine's audio: AudioClip, AudioSource, AudioListener and the mixer
// (AudioMixer, AudioMixerGroup). Nothing is heard; the sound package's stand-in records what would play.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>A clip; the project ships silent placeholder files.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public AudioMixerGroup outputAudioMixerGroup;
    }

    public class AudioListener : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>A mixer asset (".asset" JSON): its groups as paths from the master group, e.g.
    /// "Master/Music".</summary>
    public class AudioMixer : ScriptableObject
    {
        [SerializeField] string[] m_groups = new string[0];
        Dictionary<string, AudioMixerGroup> m_made = new Dictionary<string, AudioMixerGroup>();

        /// <summary>The groups whose path holds subPath ("" gives them all).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return m_groups.Where(path => path.Contains(subPath)).Select(Group).ToArray();
        }

        AudioMixerGroup Group(string path)
        {
            if (!m_made.TryGetValue(path, out AudioMixerGroup group))
            {
                m_made[path] = group = new AudioMixerGroup { name = path.Substring(path.LastIndexOf('/') + 1) };
            }
            return group;
        }
    }
}
