/*
 * Plays footsteps from actor messages. When an actor is placed, it asks the shared
 * DynamicAudioController to build a sound group named after the actor class's footstep group, with
 * clips loaded from a subfolder of the resources directory and routed to the FootSteps bus. When a
 * footstep message arrives, it plays that group at the actor. Initialise must supply the
 * controller before either message arrives, because both handlers use it.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using com.ootii.Messages;

public class FootStepsAudioController : MonoBehaviour
{
    public const string BUS_NAME = "FootSteps";
    public const string RESOURCES_DIRECTORY = "Audio/FootSteps";
    public const string DATA_DIRECTORY = "Game/Resources/Audio/FootSteps";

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
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners
        (
            new MessageDispatcherUtility.Listener("DUNGEON__ACTOR_PLACED", HandleActorPlaced),

            new MessageDispatcherUtility.Listener("GAMEPLAY__ACTOR_FOOTSTEP", HandleActorFootStep)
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
    /// Handles the actor placed.
    /// </summary>
    private void HandleActorPlaced(IMessage message)
    {
        WQActor actor = (message.Data as DungeonActorBoardLocation).Actor as WQActor;
        // CreateSoundGroup skips names it already holds, so each footstep group is built only
        // once. For example, the group "Light" loads its clips from "Audio/FootSteps/Light".
        m_sounds.CreateSoundGroup(actor.Class.FootstepSoundGroup, RESOURCES_DIRECTORY + "/" + actor.Class.FootstepSoundGroup, BUS_NAME);
    }

    /// <summary>
    /// Handles the actor foot step.
    /// </summary>
    private void HandleActorFootStep(IMessage message)
    {
        WQActor actor = message.Data as WQActor;
        // The sound plays in 3D at the actor's transform.
        m_sounds.TriggerSoundGroupClip(actor.Class.FootstepSoundGroup, actor.transform);
    }
}

[Serializable]
public class FootStepSoundGroupReference
{
    public string SoundGroup = "Light";
}
