using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;

/// <summary>
/// Builds a looping group for each surface type the game ships, and plays the board's surfaces:
/// near tiles of one type play as one sound, which fades down once none of its tiles has the
/// surface any more.
/// </summary>
public class SurfacesAudioController : MonoBehaviour
{
    public const string BUS_NAME = "Surfaces";
    public const string RESOURCES_DIRECTORY = "Audio/Surfaces";
    public const string SURFACE_TYPES_DIRECTORY = "SurfaceTypes";
    private const float FADE_TIME = 1f;

    private MessageDispatcherUtility.Listener[] m_listeners;
    private DynamicAudioController m_sounds;
    private List<AudioSurface> m_surfaces = new List<AudioSurface>();

    //-------------------------------------------------------------------------------------------------
    protected void Awake()
    {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("DUNGEON__INITIAL_ACTORS_PLACED", AddSoundGroups),
            new MessageDispatcherUtility.Listener("GAMEPLAY__SURFACE_TURN_DATA", HandleSurfaceTurnData),
            new MessageDispatcherUtility.Listener("DUNGEON__EXIT", HandleDungeonExit)
        );
    }

    //-------------------------------------------------------------------------------------------------
    protected void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners);
    }

    //-------------------------------------------------------------------------------------------------
    public void Initialise(DynamicAudioController sounds)
    {
        m_sounds = sounds;
    }

    //-------------------------------------------------------------------------------------------------
    private void AddSoundGroups(IMessage message)
    {
        // The group is named after the surface type, and loads from Audio/Surfaces/<name>.
        foreach (SurfaceTypeData type in Resources.LoadAll<SurfaceTypeData>(SURFACE_TYPES_DIRECTORY))
        {
            m_sounds.CreateSoundGroup(type.Name, RESOURCES_DIRECTORY + "/" + type.Name, BUS_NAME, true);
        }
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleSurfaceTurnData(IMessage message)
    {
        SurfaceTurnData turnData = message.Data as SurfaceTurnData;

        foreach (AudioSurface sound in m_surfaces)
        {
            sound.Refresh(turnData);
            if (sound.Complete)
            {
                m_sounds.FadeDownSoundGroupClip(sound.Type.Name, sound.Transform, FADE_TIME);
            }
        }
        m_surfaces.RemoveAll(sound => sound.Complete);

        // Each surface tile joins a near sound of its type, or starts a new one.
        foreach (RoomTile tile in turnData.SurfaceTiles)
        {
            Surface surface = turnData.TileSurface(tile);
            AudioSurface sound = m_surfaces.Find(tracked => tracked.CanBeIntegrated(surface));
            if (sound != null)
            {
                sound.Integrate(surface);
            }
            else
            {
                sound = new AudioSurface(surface);
                m_surfaces.Add(sound);
                m_sounds.TriggerSoundGroupClip(sound.Type.Name, sound.Transform);
            }
        }
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleDungeonExit(IMessage message)
    {
        m_surfaces.Clear();
    }
}
