// Stand-in for the audio package (DarkTonic.MasterAudio): the music (playlist) and effects (master)
// volume levels. Nothing is played; the levels are kept for the host to read and set.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        static MasterAudio()
        {
            EngineLoop.PackageReset += () => { PlaylistMasterVolume = 1f; MasterVolumeLevel = 1f; };
        }

        public static float PlaylistMasterVolume { get; set; } = 1f;
        public static float MasterVolumeLevel { get; set; } = 1f;
    }
}
