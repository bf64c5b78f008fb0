/*
 * Plays each actor class's death sound through the shared DynamicAudioController. When an actor is
 * placed, it registers a sound group named after the class's DeathSoundGroup, loaded from
 * Audio/Death/<name> on the Death bus. When the actor is killed, it triggers that group at the
 * actor's transform. Initialise must supply the controller before either message arrives, or the
 * handlers dereference a null m_sounds.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using com.ootii.Messages;

//-------------------------------------------------------------------------------------------------
public class DeathAudioController : MonoBehaviour {
    public const string BUS_NAME = "Death";
    public const string RESOURCES_DIRECTORY = "Audio/Death";
    public const string DATA_DIRECTORY = "Game/Resources/Audio/Death";

    private MessageDispatcherUtility.Listener[] m_listeners;
    private DynamicAudioController m_sounds;

    //-------------------------------------------------------------------------------------------------
    protected void Awake() {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("DUNGEON__ACTOR_PLACED", HandleActorPlaced),
            new MessageDispatcherUtility.Listener("DUNGEON__ACTOR_KILLED", HandleActorKilled)
        );
    }

    //-------------------------------------------------------------------------------------------------
    protected void OnDestroy() {
        MessageDispatcherUtility.RemoveListeners(m_listeners);
    }

    //-------------------------------------------------------------------------------------------------
    public void Initialise(DynamicAudioController sounds) {
        m_sounds = sounds;
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleActorPlaced(IMessage message) {
        // The payload must be a DungeonActorBoardLocation whose Actor is a WQActor; otherwise a
        // cast yields null and the next access throws.
        WQActor actor = (message.Data as DungeonActorBoardLocation).Actor as WQActor;
        // This runs for every placed actor, so actors sharing a class request the same group name
        // again.
        m_sounds.CreateSoundGroup(actor.Class.DeathSoundGroup, RESOURCES_DIRECTORY + "/" + actor.Class.DeathSoundGroup, BUS_NAME);
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleActorKilled(IMessage message) {
        WQActor actor = (message.Data as DungeonActorKilledData).Actor as WQActor;
        m_sounds.TriggerSoundGroupClip(actor.Class.DeathSoundGroup, actor.transform);
    }
}
