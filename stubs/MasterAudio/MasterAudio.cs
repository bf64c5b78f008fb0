// Stand-in for the sound package (DarkTonic.MasterAudio): the MasterAudio object with its sound groups
// (made at run time by a DynamicSoundGroupCreator) and buses routed to mixer groups, and the master
// volumes. Sound output is a device: each sound that would play is recorded in Played and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace DarkTonic.MasterAudio
{
    public class GroupBus
    {
        public string busName;
        public AudioMixerGroup mixerChannel;
    }

    public class MasterAudio : MonoBehaviour
    {
        /// <summary>What the device would play: the group, its clip, where, through which bus and mixer
        /// group, and how loud. A looping sound plays until it is faded out.</summary>
        public class PlayedSound
        {
            public string Group;
            public AudioClip Clip;
            public Transform At;
            public Vector3? Position;
            public string Bus;
            public AudioMixerGroup Mixer;
            public float Volume;
            public bool Playing;
        }

        /// <summary>Every sound played since the engine's reset, for the host to read.</summary>
        public static readonly List<PlayedSound> Played = new List<PlayedSound>();

        /// <summary>Set in the prefab: the object is kept across scene loads.</summary>
        public bool persistBetweenScenes;

        readonly Dictionary<string, DynamicSoundGroup> m_groups = new Dictionary<string, DynamicSoundGroup>();
        readonly List<GroupBus> m_buses = new List<GroupBus>();

        static MasterAudio()
        {
            EngineLoop.PackageReset += () => { Played.Clear(); PlaylistMasterVolume = 1f; MasterVolumeLevel = 1f; };
        }

        public static float PlaylistMasterVolume { get; set; } = 1f;
        public static float MasterVolumeLevel { get; set; } = 1f;

        protected void Awake()
        {
            if (persistBetweenScenes) DontDestroyOnLoad(gameObject);
        }

        static MasterAudio Instance
        {
            get
            {
                MasterAudio instance = FindObjectOfType<MasterAudio>();
                if (instance == null) Debug.LogError("There is no MasterAudio object in the scene.");
                return instance;
            }
        }

        public static PlaylistController OnlyPlaylistController
        {
            get
            {
                PlaylistController controller = FindObjectOfType<PlaylistController>();
                if (controller == null) Debug.LogError("There is no Playlist Controller in the scene.");
                return controller;
            }
        }

        // ---- sound groups
        internal static bool AddGroup(DynamicSoundGroup group)
        {
            MasterAudio instance = Instance;
            if (instance == null) return false;
            if (instance.m_groups.TryGetValue(group.name, out DynamicSoundGroup old) && old != null)
            {
                Debug.LogWarning("Sound Group '" + group.name + "' already exists and is not made again.");
                return false;
            }
            instance.m_groups[group.name] = group;
            return true;
        }

        internal static void RemoveGroup(string name)
        {
            MasterAudio instance = FindObjectOfType<MasterAudio>();
            if (instance != null) instance.m_groups.Remove(name);
        }

        static DynamicSoundGroup GrabGroup(string sType)
        {
            MasterAudio instance = Instance;
            if (instance == null) return null;
            if (!instance.m_groups.TryGetValue(sType, out DynamicSoundGroup group) || group == null)
            {
                Debug.LogError("Could not grab Sound Group '" + sType + "' because it does not exist!");
                return null;
            }
            return group;
        }

        static DynamicGroupVariation[] Variations(DynamicSoundGroup group)
        {
            return group.GetComponentsInChildren<DynamicGroupVariation>(true);
        }

        // ---- playing
        public static bool PlaySound(string sType) { return Play(sType, null); }
        /// <summary>
        /// Both return bool here, true when a variation was picked and recorded. The package's
        /// PlaySound and PlaySound3DAtTransform return a PlaySoundResult instead.
        /// </summary>
        public static bool PlaySound3DAtTransform(string sType, Transform sourceTrans) { return Play(sType, sourceTrans); }

        static bool Play(string sType, Transform at)
        {
            DynamicSoundGroup group = GrabGroup(sType);
            if (group == null) return false;
            DynamicGroupVariation[] variations = Variations(group);
            int pick = Random.Range(0, variations.Sum(v => v.weight));
            DynamicGroupVariation variation = variations.FirstOrDefault(v => (pick -= v.weight) < 0);
            if (variation == null)
            {
                Debug.LogWarning("Sound Group '" + sType + "' has no variation to play.");
                return false;
            }
            // The recorded Volume is only MasterVolumeLevel. The package also scales a sound by
            // its group's volume and its variation's volume, which this stub never reads.
            var sound = new PlayedSound
            {
                Group = sType, Clip = variation.VarAudio.clip, At = at, Position = at != null ? at.position : (Vector3?)null,
                Bus = group.m_bus, Mixer = variation.VarAudio.outputAudioMixerGroup, Volume = MasterVolumeLevel,
                Playing = variation.VarAudio.loop
            };
            Played.Add(sound);
            Debug.Log("[device] sound " + sType + ": " + sound.Clip.name + (at != null ? " at " + sound.Position : "")
                + ", bus " + (sound.Bus ?? "none") + ", mixer " + (sound.Mixer != null ? sound.Mixer.name : "none") + ", volume " + sound.Volume);
            return true;
        }

        public static void FadeOutSoundGroupOfTransform(Transform sourceTrans, string sType, float fadeTime)
        {
            foreach (PlayedSound sound in Played.Where(s => s.Playing && s.Group == sType && s.At == sourceTrans).ToList())
            {
                Debug.Log("[device] sound " + sType + " fades out over " + fadeTime + " s");
                // No volume ramp happens here: the sound stays marked as playing for fadeTime
                // seconds and then stops at once. The package lowers its volume over that time.
                EngineLoop.After(fadeTime, () => sound.Playing = false);
            }
        }

        // ---- buses
        public static GroupBus GrabBusByName(string busName)
        {
            MasterAudio instance = Instance;
            return instance == null ? null : instance.m_buses.Find(b => b.busName == busName);
        }

        public static void CreateBus(string busName)
        {
            MasterAudio instance = Instance;
            if (instance == null) return;
            if (GrabBusByName(busName) != null)
            {
                Debug.LogWarning("Bus '" + busName + "' already exists.");
                return;
            }
            instance.m_buses.Add(new GroupBus { busName = busName });
        }

        public static void RouteGroupToBus(string sType, string busName)
        {
            DynamicSoundGroup group = GrabGroup(sType);
            GroupBus bus = GrabBusByName(busName);
            if (group == null) return;
            if (bus == null)
            {
                Debug.LogError("Could not route Sound Group '" + sType + "': there is no bus '" + busName + "'.");
                return;
            }
            group.m_bus = busName;
            Route(group, bus.mixerChannel);
        }

        public static void RouteBusToUnityMixerGroup(string busName, AudioMixerGroup mixerGroup)
        {
            GroupBus bus = GrabBusByName(busName);
            if (bus == null)
            {
                Debug.LogError("Could not route bus '" + busName + "': it does not exist.");
                return;
            }
            bus.mixerChannel = mixerGroup;
            foreach (DynamicSoundGroup group in Instance.m_groups.Values.Where(g => g != null && g.m_bus == busName))
            {
                Route(group, mixerGroup);
            }
        }

        static void Route(DynamicSoundGroup group, AudioMixerGroup mixerGroup)
        {
            foreach (DynamicGroupVariation variation in Variations(group))
            {
                variation.VarAudio.outputAudioMixerGroup = mixerGroup;
            }
        }
    }
}
