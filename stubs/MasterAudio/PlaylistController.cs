// Stand-in for the sound package (DarkTonic.MasterAudio): the playlist controller, whose audio sources
// play the music through a mixer group.
using UnityEngine;
using UnityEngine.Audio;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        public AudioMixerGroup mixerChannel;

        /// <summary>Sends the playlist's audio sources to the mixer group.</summary>
        public void RouteToMixerChannel(AudioMixerGroup group)
        {
            foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
            {
                source.outputAudioMixerGroup = group;
            }
        }
    }
}
