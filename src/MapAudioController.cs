using UnityEngine;
using DarkTonic.MasterAudio;
using com.ootii.Messages;

/// <summary>
/// Registers the map interface sound groups and plays them in response to map selection and
/// transition messages.
/// </summary>
public class MapAudioController : MonoBehaviour
{
    public const string BUS_NAME = "Map";
    public const string RESOURCES_DIRECTORY = "Audio/Map";
    public const string DATA_DIRECTORY = "Game/Resources/Audio/Map";

    //---------------------------------
    // ENUMS
    //---------------------------------

    private enum SoundGroup
    {
        /// <summary>
        /// Each name is used both as the sound group name and as the subfolder under Audio/Map, so
        /// renaming a member means renaming its folder too.
        /// </summary>
        PathDot = 0,
        Select,
        Deselect,
        PointOfInterestOpen,
        PointOfInterestClose,

        /// <summary>
        /// Sentinel used as the loop bound in AddSoundGroups; members must stay contiguous from 0
        /// and new ones go above it.
        /// </summary>
        NumSoundGroups
    }

    private MessageDispatcherUtility.Listener[] m_listeners;
    private DynamicAudioController m_sounds;

    //---------------------------------
    // METHODS
    //---------------------------------

    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    protected void Awake()
    {
        // Selecting and deselecting pickables, regions and IPL places all share the same two
        // sounds.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners
        (
            new MessageDispatcherUtility.Listener("MAP__MAP_PICKABLE_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__MAP_PICKABLE_DESELECTED", PlayDeselect),

            new MessageDispatcherUtility.Listener("MAP__ON_REGION_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__ON_REGION_DESELECTED", PlayDeselect),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_QUEST_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_SHOP_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_WARRIORS_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_TRAINING_GROUNDS_SELECTED", PlaySelect),
            new MessageDispatcherUtility.Listener("MAP__ON_IPL_DESELECTED", PlayDeselect),

            new MessageDispatcherUtility.Listener("MAP__ON_POINT_IN_TRANSITION_STARTED", HandlePointOfInterestIn),
            new MessageDispatcherUtility.Listener("MAP__ON_POINT_OUT_TRANSITION_STARTED", HandlePointOfInterestOut),

            new MessageDispatcherUtility.Listener("MAP__PATH_BRICK_VISIBLE", HandlePathBrickActive),

            new MessageDispatcherUtility.Listener("MAP__START", AddSoundGroups)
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
    public void Initialise(DynamicAudioController sounds)
    {
        m_sounds = sounds;
    }

    /// <summary>
    /// Adds the sound groups.
    /// </summary>
    private void AddSoundGroups(IMessage message)
    {
        // Create a sound group for each sound
        for (int i = 0; i < (int)SoundGroup.NumSoundGroups; i++)
        {
            // Casting back through the enum gives names such as "PathDot", matching the enum
            // spelling exactly.
            string soundGroupName = ((SoundGroup)i).ToString();
            m_sounds.CreateSoundGroup(soundGroupName, RESOURCES_DIRECTORY + "/" + soundGroupName, BUS_NAME);
        }
    }

    /// <summary>
    /// Handles the path brick active.
    /// </summary>
    private void HandlePathBrickActive(IMessage message)
    {
        Play(SoundGroup.PathDot);
    }

    /// <summary>
    /// Plays the select sound.
    /// </summary>
    private void PlaySelect(IMessage message)
    {
        Play(SoundGroup.Select);
    }

    /// <summary>
    /// Plays the deselect sound.
    /// </summary>
    private void PlayDeselect(IMessage message)
    {
        Play(SoundGroup.Deselect);
    }

    /// <summary>
    /// Handles the point of interest in.
    /// </summary>
    private void HandlePointOfInterestIn(IMessage message)
    {
        // The message data must be a GameObject; the sound plays at its transform.
        m_sounds.TriggerSoundGroupClip(SoundGroup.PointOfInterestOpen.ToString(), (message.Data as GameObject).transform);
    }

    /// <summary>
    /// Handles the point of interest out.
    /// </summary>
    private void HandlePointOfInterestOut(IMessage message)
    {
        m_sounds.TriggerSoundGroupClip(SoundGroup.PointOfInterestClose.ToString(), (message.Data as GameObject).transform);
    }

    /// <summary>
    /// Plays the specified group.
    /// </summary>
    private void Play(SoundGroup group)
    {
        // Calls Master Audio directly rather than m_sounds, so it plays without a position.
        MasterAudio.PlaySound(group.ToString());
    }
}
