/*
 * Plays dungeon interface sounds for opening doors and for selecting and deselecting during the
 * player's turn. When the initial actors are placed, it registers one sound group per SoundGroup
 * value, loaded from Audio/Dungeon/<name> on the Dungeon bus. Later it plays them through
 * MasterAudio by the value's name. Initialise must provide the shared DynamicAudioController
 * before the initial-actors message arrives.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using com.ootii.Messages;

//-------------------------------------------------------------------------------------------------
public class DungeonAudioController : MonoBehaviour {
    public const string BUS_NAME = "Dungeon";
    public const string RESOURCES_DIRECTORY = "Audio/Dungeon";
    public const string DATA_DIRECTORY = "Game/Resources/Audio/Dungeon";

    private MessageDispatcherUtility.Listener[] m_listeners;
    private DynamicAudioController m_sounds;

    //-------------------------------------------------------------------------------------------------
    protected void Awake() {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("ROOM__DOORS_OPENED", HandleDoorsOpened),
            new MessageDispatcherUtility.Listener("DUNGEON__PLAYER_TURN_STATE_CHANGE", HandlePlayerTurnStateAdvance),
            new MessageDispatcherUtility.Listener("DUNGEON__INITIAL_ACTORS_PLACED", AddSoundGroups)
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
    private void AddSoundGroups(IMessage message) {
        // This creates Door, Select and Deselect from Audio/Dungeon/<name>.
        for (int i = 0; i < (int)SoundGroup.NumSoundGroups; i++) {
            // The enum name doubles as the group name, and Play looks groups up by the same
            // string.
            string name = ((SoundGroup)i).ToString();
            m_sounds.CreateSoundGroup(name, RESOURCES_DIRECTORY + "/" + name, BUS_NAME);
        }
    }

    //-------------------------------------------------------------------------------------------------
    private void HandleDoorsOpened(IMessage message) {
        Play(SoundGroup.Door);
    }

    //-------------------------------------------------------------------------------------------------
    private void HandlePlayerTurnStateAdvance(IMessage message) {
        PlayerTurnStateChange stateChange = message.Data as PlayerTurnStateChange;
        // Nothing plays outside the player's turn. The checks are ordered: an advanced state
        // always plays Select, even if the selection also changed; only otherwise is a selection
        // change considered, and only after that a plain state change.
        if (stateChange.PlayerTurnIsActive) {
            if (stateChange.StateHasAdvanced) {
                Play(SoundGroup.Select);
            } else if (stateChange.ActorSelectionHasChanged) {
                // Selecting an actor plays Select; clearing the selection to null plays Deselect.
                Play(stateChange.CurrentSelectedActor != null ? SoundGroup.Select : SoundGroup.Deselect);
            } else if (stateChange.StateHasChanged) {
                // Leaving one of these three states plays Deselect; changes away from any other
                // state play nothing.
                if (stateChange.OldState == PlayerTurnState.State.TargetSelected || stateChange.OldState == PlayerTurnState.State.MoveSelected || stateChange.OldState == PlayerTurnState.State.WarriorSelected) {
                    Play(SoundGroup.Deselect);
                }
            }
        }
    }

    //-------------------------------------------------------------------------------------------------
    private void Play(SoundGroup group) {
        MasterAudio.PlaySound(group.ToString());
    }

    private enum SoundGroup {
        Door,
        Select,
        Deselect,
        /// <summary>
        /// This is the count of groups. New groups go before it.
        /// </summary>
        NumSoundGroups
    };
}
