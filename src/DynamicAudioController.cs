using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.Audio;
using com.ootii.Messages;

/// <summary>
/// Builds Master Audio sound groups at runtime from Resources folders and routes each to a named
/// bus, rebuilding on every dungeon or map entry.
/// </summary>
public class DynamicAudioController : MonoBehaviour
{
    private const string AUDIO_DIRECTORY_PATH = "Audio/";

    private GameObject m_dynamicSoundGroupCreatorPrefab;
    private GameObject m_dynamicSoundGroupPrefab;
    private GameObject m_dynamicSoundGroupVariationPrefab;
    private MessageDispatcherUtility.Listener[] m_listeners;

    private DynamicSoundGroupCreator m_dynamicSoundGroupCreator;
    private Dictionary<string, DynamicSoundGroup> m_groups = new Dictionary<string, DynamicSoundGroup>();
    private Dictionary<string, AudioMixerGroup> m_mixerGroups;
    /// <summary>
    /// Bus name to the sound group names routed to it; filled by CreateSoundGroup and read only
    /// when items are created.
    /// </summary>
    private Dictionary<string, List<string>> m_busInitialisationData = new Dictionary<string, List<string>>();

    //---------------------------------
    // METHODS
    //---------------------------------

    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    protected void Awake()
    {
        // Load the prefabs
        m_dynamicSoundGroupCreatorPrefab = Resources.Load<GameObject>(AUDIO_DIRECTORY_PATH + "DynamicSoundGroupCreator");
        m_dynamicSoundGroupPrefab = Resources.Load<GameObject>(AUDIO_DIRECTORY_PATH + "DynamicSoundGroup");
        m_dynamicSoundGroupVariationPrefab = Resources.Load<GameObject>(AUDIO_DIRECTORY_PATH + "DynamicGroupVariation");

        // Initialise, then CreateSoundGroup calls, then CreateItems must happen in that order for
        // each scene; both dungeon and map send their own start and end messages.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners
        (
            new MessageDispatcherUtility.Listener("DUNGEON__PRE_ACTOR_PLACEMENT", Initialise),
            new MessageDispatcherUtility.Listener("MAP__AWAKE", Initialise),
            
            new MessageDispatcherUtility.Listener("DUNGEON__EXIT", Deinitialise),
            new MessageDispatcherUtility.Listener("MAP__GOTO_DUNGEON", Deinitialise),

            new MessageDispatcherUtility.Listener("DUNGEON__GAMEPLAY_START", CreateItems),
            new MessageDispatcherUtility.Listener("MAP__INITIALISED", CreateItems)
        );
    }

    /// <summary>
    /// Called when the object is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
    }

    /// <summary>
    /// Initialises this instance.
    /// </summary>
    public void Initialise(Dictionary<string, AudioMixerGroup> mixerGroups)
    {
        // Must be set before the first CreateItems message, since InitialiseBuses reads it without
        // a null check.
        m_mixerGroups = mixerGroups;
    }

    /// <summary>
    /// Create a sound group with the specified name, path and bus.
    /// </summary>
    public void CreateSoundGroup(string soundGroupName, string soundGroupPath, string busName, bool loop = false)
    {
        // A name already in m_groups is ignored, so each footstep group is built once even when
        // many actors share it.
        if (!string.IsNullOrEmpty(soundGroupName) && !string.IsNullOrEmpty(soundGroupPath) && !m_groups.ContainsKey(soundGroupName))
        {
            // Uses the current creator, so this must run between Initialise and CreateItems; after
            // Deinitialise the creator is null.
            m_groups.Add(soundGroupName, CreateGroup(soundGroupName, soundGroupPath, m_dynamicSoundGroupCreator, loop));
            AddBusInitialisationEntry(soundGroupName, busName);
        }
    }

    /// <summary>
    /// Trigger the sound group clip.
    /// </summary>
    public void TriggerSoundGroupClip(string soundGroupName)
    {
        if (!string.IsNullOrEmpty(soundGroupName))
        {
            MasterAudio.PlaySound(soundGroupName);
        }
    }

    /// <summary>
    /// Trigger the sound group clip.
    /// </summary>
    public void TriggerSoundGroupClip(string soundGroupName, Transform location)
    {
        if (!string.IsNullOrEmpty(soundGroupName))
        {
            MasterAudio.PlaySound3DAtTransform(soundGroupName, location);
        }
    }

    /// <summary>
    /// Fades down the sound group clip at the specified location over the provided time.
    /// </summary>
    public void FadeDownSoundGroupClip(string soundGroupName, Transform location, float fadeTime)
    {
        if (!string.IsNullOrEmpty(soundGroupName))
        {
            MasterAudio.FadeOutSoundGroupOfTransform(location, soundGroupName, fadeTime);
        }
    }

    /// <summary>
    /// Initialises this instance.
    /// </summary>
    private void Initialise(IMessage message)
    {
        // Clears the bus data here as well as the groups, so buses are rebuilt only from groups
        // made for the new scene.
        m_groups.Clear();
        m_busInitialisationData.Clear();

        // Guards against two Initialise messages with no Deinitialise between them, which would
        // otherwise leave a second creator behind.
        if (m_dynamicSoundGroupCreator != null)
        {
            Destroy(m_dynamicSoundGroupCreator.gameObject);
        }

        m_dynamicSoundGroupCreator = Instantiate(m_dynamicSoundGroupCreatorPrefab).GetComponent<DynamicSoundGroupCreator>();
    }

    /// <summary>
    /// Deinitialises this instance.
    /// </summary>
    private void Deinitialise(IMessage message)
    {
        // Throws if no Initialise ran first, because the creator is dereferenced without a check.
        Destroy(m_dynamicSoundGroupCreator.gameObject);
        m_dynamicSoundGroupCreator = null;
        // Bus data is kept here and cleared only by the next Initialise.
        m_groups.Clear();
    }

    /// <summary>
    /// Creates the items.
    /// </summary>
    private void CreateItems(IMessage message)
    {
        // Groups only exist in Master Audio after this call, so the bus routing below has to
        // follow it.
        m_dynamicSoundGroupCreator.CreateItems();
        InitialiseBuses();
    }

    /// <summary>
    /// Creates a DynamicSoundGroup with the given name from all of the clips in the provided resources folder.
    /// </summary>
    private DynamicSoundGroup CreateGroup(string groupName, string groupPath, DynamicSoundGroupCreator creator, bool loop)
    {
        // Every clip in the folder becomes one variation; an empty or missing folder gives a group
        // with no variations.
        AudioClip[] clips = Resources.LoadAll<AudioClip>(groupPath);
        DynamicSoundGroup output = Instantiate(m_dynamicSoundGroupPrefab).GetComponent<DynamicSoundGroup>();
        output.name = groupName;

        // The creator only registers groups that are its children, so parenting is required before
        // CreateItems.
        output.gameObject.ParentTo(creator);

        foreach (AudioClip clip in clips)
        {
            CreateVariation(clip, output, loop);
        }

        return output;
    }

    /// <summary>
    /// Creates a DynamicGroupVariation from the given clip, and parents it to the given group.
    /// </summary>
    private void CreateVariation(AudioClip clip, DynamicSoundGroup group, bool loop)
    {
        DynamicGroupVariation output = Instantiate(m_dynamicSoundGroupVariationPrefab).GetComponent<DynamicGroupVariation>();

        output.name = clip.name;
        output.VarAudio.clip = clip;
        // Every variation gets the same weight, so none is favoured over another.
        output.weight = 2;
        output.VarAudio.loop = loop;

        output.gameObject.ParentTo(group);
    }

    /// <summary>
    /// Adds a bus initialisation entry that aggregates all of the sound groups routed to a particular bus.
    /// </summary>
    private void AddBusInitialisationEntry(string soundGroupName, string busName)
    {
        if (!m_busInitialisationData.ContainsKey(busName))
        {
            m_busInitialisationData.Add(busName, new List<string>());
        }

        // Blocks duplicate routing when the same group is registered twice for one bus.
        if (!m_busInitialisationData[busName].Contains(soundGroupName))
        {
            m_busInitialisationData[busName].Add(soundGroupName);
        }
    }

    /// <summary>
    /// Initialises the buses, creating them if necessary.
    /// </summary>
    private void InitialiseBuses()
    {
        // For each of the buses
        foreach (string busName in m_busInitialisationData.Keys)
        {
            // Create if it doesn't exist
            if (MasterAudio.GrabBusByName(busName) == null)
            {
                MasterAudio.CreateBus(busName);
            }
            
            // Route all of the sound groups associated with it
            foreach (string soundGroupName in m_busInitialisationData[busName])
            {
                MasterAudio.RouteGroupToBus(soundGroupName, busName);
            }

            // Set up the mixer group
            if (m_mixerGroups.ContainsKey(busName))
            {
                // Sets the channel on the bus object and also routes through the API so both
                // agree.
                MasterAudio.GrabBusByName(busName).mixerChannel = m_mixerGroups[busName];
                MasterAudio.RouteBusToUnityMixerGroup(busName, m_mixerGroups[busName]);
            }
        }
    }
}
