/*
 * Sets up the game's audio as a lazily created singleton that persists across scenes. The first
 * read of Instance creates a GameObject carrying this component. Awake then subscribes to music
 * and effects volume messages, instantiates the MasterAudio and PlaylistController prefabs from
 * Resources, and adds the music, UI and dynamic sound controllers. The master mixer's groups are
 * gathered into a dictionary keyed by name, and the Music group is routed to the playlist
 * controller. The whole dictionary initialises the dynamic sound controller, which is then passed
 * to each specialised audio controller. OnDestroy removes the listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DarkTonic.MasterAudio;
using com.ootii.Messages;

//-------------------------------------------------------------------------------------------------
public class AudioController : MonoBehaviour {
    //-------------------------------------------------------------------------------------------------
    // Copied from http://wiki.unity3d.com/index.php/Singleton
    // This works thanks to Unity/C#'s cheeky: 
    // http://msdn.microsoft.com/en-us/library/ms979268.aspx.
    public static AudioController Instance {
        get {
            // Unity overloads == so a destroyed component compares equal to null; after such
            // destruction, a fresh GameObject and component are created here.
            if ( s_instance == null ) {
                // AddComponent runs Awake immediately on this new active object, so all of the
                // audio setup in Awake is done before the getter returns.
                s_instance = new GameObject("AudioController").AddComponent<AudioController>();
            }
            return s_instance;
        }
    }

    //-------------------------------------------------------------------------------------------------
    // Forces Unity to load by calling the getter.
    public static void ForceLoad() {
        AudioController instance = Instance;
    }

    //-------------------------------------------------------------------------------------------------
    protected void Awake() {
        // The returned listeners are kept so that OnDestroy can remove exactly these
        // subscriptions.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("MAP__MUSIC_VOLUME_CHANGE", HandleVolumeChange),
            new MessageDispatcherUtility.Listener("MAP__FX_VOLUME_CHANGE", HandleFXChange)
        );

        // Bootstrap MasterAudio and PlaylistController to ensure 
        // they are initialised before exporting parameters from MasterMixer.
        GameObject.Instantiate(Resources.Load("Audio/MasterAudio"));
        // Only this instance is kept in a variable, because the next line needs it to mark it
        // persistent.
        GameObject playlistController = GameObject.Instantiate(
            Resources.Load(PLAYLIST_CONTROLLER_PATH)
        ) as GameObject;

        // MasterAudio and PlaylistController must exist in every scene, as AudioController
        // is attached to these via DarkTonic MasterAudio's event system.
        DontDestroyOnLoad(playlistController);
        DontDestroyOnLoad(this.gameObject);

        gameObject.AddComponent<MusicController>();
        gameObject.AddComponent<UIAudioController>();

        DynamicAudioController sounds = gameObject.AddComponent<DynamicAudioController>();
        Dictionary<string, AudioMixerGroup> mixerGroups = ExtractMixerGroups(MASTER_MIXER_PATH);
        // Indexing throws KeyNotFoundException if the mixer has no group named exactly Music.
        MasterAudio.OnlyPlaylistController.mixerChannel = mixerGroups["Music"];
        MasterAudio.OnlyPlaylistController.RouteToMixerChannel(mixerGroups["Music"]);

        // Each controller added below receives this same instance, already initialised with the
        // mixer groups.
        sounds.Initialise(mixerGroups);

        WeaponAudioController weapon = gameObject.AddComponent<WeaponAudioController>();
        weapon.Initialise(sounds);

        DeathAudioController death = gameObject.AddComponent<DeathAudioController>();
        death.Initialise(sounds);

        FootStepsAudioController footsteps = gameObject.AddComponent<FootStepsAudioController>();
        footsteps.Initialise(sounds);

        DungeonAudioController dungeon = gameObject.AddComponent<DungeonAudioController>();
        dungeon.Initialise(sounds);

        SurfacesAudioController surfaces = gameObject.AddComponent<SurfacesAudioController>();
        surfaces.Initialise(sounds);

        StatusEffectsAudioController statusEffects = gameObject.AddComponent<StatusEffectsAudioController>();
        statusEffects.Initialise(sounds);

        MapAudioController map = gameObject.AddComponent<MapAudioController>();
        map.Initialise(sounds);
    }

    //-------------------------------------------------------------------------------------------------
    protected void OnDestroy() {
        MessageDispatcherUtility.RemoveListeners(m_listeners);
    }

    //-------------------------------------------------------------------------------------------------
    private Dictionary<string, AudioMixerGroup> ExtractMixerGroups(string mixerResourcePath) {
        AudioMixer source = Resources.Load<AudioMixer>(mixerResourcePath);
        // An empty sub-path matches every group in the mixer.
        AudioMixerGroup[] groups = source.FindMatchingGroups(string.Empty);

        Dictionary<string, AudioMixerGroup> groupMapping = new Dictionary<string, AudioMixerGroup>();
        foreach (AudioMixerGroup group in groups) {
            // Add throws ArgumentException on a duplicate name, so group names in the mixer must
            // be unique.
            groupMapping.Add(group.name, group);
        }
        return groupMapping;
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleVolumeChange(IMessage message) {
        // Messages on this channel must carry a FloatValue; any other payload makes the cast null,
        // and the next line then throws.
        MessageDispatcherBasicTypes.FloatValue value = message.Data as MessageDispatcherBasicTypes.FloatValue;
        // Music volume sets the playlist master volume only, leaving the sound effect level
        // untouched.
        MasterAudio.PlaylistMasterVolume = value.Value;
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleFXChange(IMessage message) {
        MessageDispatcherBasicTypes.FloatValue value = message.Data as MessageDispatcherBasicTypes.FloatValue;
        // Effects volume sets MasterAudio's master level, which is separate from the playlist
        // volume set above.
        MasterAudio.MasterVolumeLevel = value.Value;
    }

    private const string PLAYLIST_CONTROLLER_PATH = "Audio/PlaylistController";
    private const string MASTER_MIXER_PATH = "Audio/MasterMixer";

    /// <summary>
    /// Backing field for Instance; because it is static, every caller shares one AudioController.
    /// </summary>
    private static AudioController s_instance;

    MessageDispatcherUtility.Listener[] m_listeners;
}
