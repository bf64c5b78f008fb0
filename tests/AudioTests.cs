/*
 * Checks that the audio controllers turn game messages into MasterAudio sounds on the right
 * groups, buses and mixers, and that the groups are torn down when the map or dungeon is left.
 * AudioController.ForceLoad builds one persistent controller carrying the sub-controllers, and
 * StartDungeon replays the dungeon's setup messages so the dungeon groups exist. Each test then
 * sends messages and compares MasterAudio.Played, flattened by Played into
 * "group/clip/position/bus/mixer" strings. The AudioSurface tests exercise fire-tile grouping
 * directly, and the last test exercises the listener that follows the camera's view of the ground.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AudioTests : EngineTest
{
    /// <summary>
    /// IMMEDIATE delivery runs the handlers inside the call, so a sound is in MasterAudio.Played as
    /// soon as Send returns.
    /// </summary>
    static void Send(string type, object data = null)
    {
        MessageDispatcher.SendMessage(null, type, data, EnumMessageDelay.IMMEDIATE);
    }

    /// <summary>
    /// A blank class asset is enough for the audio code. The position given here becomes the
    /// position of the footstep and death sounds.
    /// </summary>
    static WQActor Actor(string name, Vector3 position)
    {
        WQActor actor = new GameObject(name).AddComponent<WQActor>();
        EngineLoop.SetField(actor, "m_class", ScriptableObject.CreateInstance<WQActorClass>());
        actor.transform.position = position;
        return actor;
    }

    /// <summary>The dungeon's setup messages, in the order the dungeon sends them.</summary>
    static void StartDungeon(params WQActor[] actors)
    {
        // The controllers must exist before the setup messages, or they would miss the placements
        // and build no dungeon groups.
        AudioController.ForceLoad();
        Send(DungeonMessages.PRE_ACTOR_PLACEMENT);
        foreach (WQActor actor in actors)
        {
            Send(DungeonMessages.ACTOR_PLACED, new DungeonActorBoardLocation(actor));
        }
        Send(DungeonMessages.INITIAL_ACTORS_PLACED);
        Send(DungeonMessages.GAMEPLAY_START);
    }

    static void ChangeTurn(PlayerTurn turn, PlayerTurnState.State state, DungeonActor selected)
    {
        // The change record is built from the turn before it is mutated, so the message carries
        // the old state and actor while the turn itself already holds the new ones.
        var change = new PlayerTurnStateChange(turn, turn.SelectedActor, turn.CurrentState);
        turn.CurrentState = state;
        turn.SelectedActor = selected;
        Send(DungeonMessages.PLAYER_TURN_STATE_CHANGE, change);
    }

    static string Played(MasterAudio.PlayedSound s)
    {
        // The clip name loses its last two characters to leave the group name. A sound without a
        // position leaves that segment empty, as in "Select/Select//Map/Map", and a null mixer
        // leaves the last one empty.
        return s.Group + "/" + s.Clip.name.Substring(0, s.Clip.name.Length - 2) + "/" + s.Position + "/" + s.Bus + "/" + s.Mixer?.name;
    }

    [Fact]
    public void ForceLoadMakesOneControllerRoutesTheMusicAndTakesTheVolumes()
    {
        AudioController.ForceLoad();
        AudioController.ForceLoad();

        // Two ForceLoad calls still leave exactly one AudioController, and it is the Instance.
        GameObject controller = Assert.Single(Object.FindObjectsOfType<AudioController>()).gameObject;
        Assert.Same(controller, AudioController.Instance.gameObject);
        foreach (System.Type part in new[] { typeof(MusicController), typeof(UIAudioController), typeof(DynamicAudioController),
            typeof(WeaponAudioController), typeof(DeathAudioController), typeof(FootStepsAudioController), typeof(DungeonAudioController),
            typeof(SurfacesAudioController), typeof(StatusEffectsAudioController), typeof(MapAudioController) })
        {
            Assert.NotNull(controller.GetComponent(part));
        }
        PlaylistController playlist = MasterAudio.OnlyPlaylistController;
        Assert.Equal("Music", playlist.mixerChannel.name);
        Assert.Equal("Music", playlist.GetComponentInChildren<AudioSource>().outputAudioMixerGroup.name);

        Send("MAP__MUSIC_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue(0.25f));
        Send("MAP__FX_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue(0.5f));
        Assert.Equal(0.25f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);

        // After the scene switch and three frames, the controller, the playlist and MasterAudio
        // all still exist.
        SceneManager.LoadSceneAsync("Map");
        EngineLoop.RunFrames(3);
        Assert.True(controller && playlist && Object.FindObjectOfType<MasterAudio>());
    }

    [Fact]
    public void MapGroupsAreBuiltOnStartPlayedOnTheMapMessagesAndTornDownForTheDungeon()
    {
        AudioController.ForceLoad();
        Send("MAP__MUSIC_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue(0.25f));
        Send("MAP__FX_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue(0.5f));
        Send("MAP__AWAKE");
        Send("MAP__START");
        Send("MAP__INITIALISED");
        // The point's position is what the transition message passes on, so the open sound is
        // placed at (4, 0, 2).
        var point = new GameObject("InterestPoint");
        point.transform.position = new Vector3(4f, 0f, 2f);

        Send("MAP__ON_REGION_SELECTED");
        Send("MAP__ON_IPL_DESELECTED");
        Send("MAP__ON_POINT_IN_TRANSITION_STARTED", point);
        Send("MAP__PATH_BRICK_VISIBLE");

        Assert.Equal(new[] { "Select/Select//Map/Map", "Deselect/Deselect//Map/Map", "PointOfInterestOpen/PointOfInterestOpen/(4.0, 0.0, 2.0)/Map/Map", "PathDot/PathDot//Map/Map" },
            MasterAudio.Played.Select(Played));
        // Every map sound plays at the FX volume of 0.5 set above, not at the music volume of
        // 0.25.
        Assert.All(MasterAudio.Played, s => Assert.Equal(0.5f, s.Volume));

        // Leaving for the dungeon removes the map groups after a frame. Select then plays nothing
        // and logs that its group is missing, so the count stays at 4.
        Send("MAP__GOTO_DUNGEON");
        EngineLoop.Frame();
        Send("MAP__ON_REGION_SELECTED");
        Assert.Equal(4, MasterAudio.Played.Count);
        Assert.Contains("Error: Could not grab Sound Group 'Select' because it does not exist!", Debug.Lines);
    }

    [Fact]
    public void DungeonPlaysDeathStepAndDoorSoundsUntilItExits()
    {
        WQActor warrior = Actor("Warrior", new Vector3(2f, 0f, 3f));
        StartDungeon(warrior);

        Send(GameplayMessages.ACTOR_FOOTSTEP, warrior);
        Send(DungeonMessages.ACTOR_KILLED, new DungeonActorKilledData(warrior));
        Send("ROOM__DOORS_OPENED");

        Assert.Equal(new[] { "Light/Light/(2.0, 0.0, 3.0)/FootSteps/FootSteps", "Male/Male/(2.0, 0.0, 3.0)/Death/Death", "Door/Door//Dungeon/Dungeon" },
            MasterAudio.Played.Select(Played));

        // After EXIT and a frame, a further footstep adds no sound and the count stays at 3.
        Send(DungeonMessages.EXIT);
        EngineLoop.Frame();
        Send(GameplayMessages.ACTOR_FOOTSTEP, warrior);
        Assert.Equal(3, MasterAudio.Played.Count);
    }

    [Fact]
    public void AGroupNameUsedTwiceIsBuiltOnce()
    {
        // Both actors need the Light group, yet the creator holds it once.
        StartDungeon(Actor("Warrior", Vector3.zero), Actor("Rogue", Vector3.one));

        Transform creator = Object.FindObjectOfType<DynamicSoundGroupCreator>().transform;
        Transform light = Assert.Single(creator.Cast<Transform>(), t => t.name == "Light");
        Assert.Equal(3, light.childCount);
        Assert.Equal(6, creator.childCount);   // Male, Light, Door, Select, Deselect, Fire
    }

    [Fact]
    public void TurnAdvanceAndSelectionChangesPlaySelectAndDeselect()
    {
        WQActor warrior = Actor("Warrior", Vector3.zero);
        StartDungeon(warrior);
        var turn = new PlayerTurn { Active = true };

        // The turn starts with its default state and no actor. Selecting the warrior plays Select,
        // and returning to Idle with no actor plays Deselect.
        ChangeTurn(turn, PlayerTurnState.State.WarriorSelected, warrior);
        ChangeTurn(turn, PlayerTurnState.State.Idle, null);

        Assert.Equal(new[] { "Select", "Deselect" }, MasterAudio.Played.Select(s => s.Group));
    }

    [Fact]
    public void ATurnChangeThatIsNoAdvancePlaysDeselectOnlyWhenLeavingASelectedState()
    {
        WQActor warrior = Actor("Warrior", Vector3.zero);
        StartDungeon(warrior);
        var turn = new PlayerTurn { Active = true, CurrentState = PlayerTurnState.State.MoveSelected, SelectedActor = warrior };

        // Going from MoveSelected back to WarriorSelected plays only Deselect, not Select.
        ChangeTurn(turn, PlayerTurnState.State.WarriorSelected, warrior);
        Assert.Equal("Deselect", Assert.Single(MasterAudio.Played).Group);

        // From Moving, the same change plays nothing, and neither does a change on an inactive
        // turn, so the single Deselect remains.
        turn.CurrentState = PlayerTurnState.State.Moving;
        ChangeTurn(turn, PlayerTurnState.State.WarriorSelected, warrior);
        turn.Active = false;
        ChangeTurn(turn, PlayerTurnState.State.Idle, null);
        Assert.Single(MasterAudio.Played);
    }

    static RoomTile Tile(float x, float z)
    {
        RoomTile tile = new GameObject("Tile").AddComponent<RoomTile>();
        tile.transform.position = new Vector3(x, 0f, z);
        return tile;
    }

    [Fact]
    public void AudioSurfaceGroupsNearTilesOfItsTypeAndDropsTilesThatLostTheirSurface()
    {
        var fire = ScriptableObject.CreateInstance<SurfaceTypeData>();
        var water = ScriptableObject.CreateInstance<SurfaceTypeData>();
        RoomTile first = Tile(0f, 0f), near = Tile(2f, 0f), far = Tile(5f, 0f);
        // The group starts with the tile at x=0; later fire tiles join it when they are close
        // enough to a tile it holds.
        var sound = new AudioSurface(new Surface(fire, first));

        Assert.True(sound.CanBeIntegrated(new Surface(fire, near)));
        sound.Integrate(new Surface(fire, near));
        Assert.False(sound.CanBeIntegrated(new Surface(fire, far)));   // 3 units from the nearest tile
        // The tile at 4.5 is 2.5 from the tile at 2, so it joins, while the tile at 5, which is 3
        // away, does not.
        Assert.True(sound.CanBeIntegrated(new Surface(fire, Tile(4.5f, 0f))));

        // Refreshing with only the tile at 2 drops the tile at 0. A tile at -1 is then 3 from the
        // nearest remaining tile and is refused, even though it is 1 from the dropped tile.
        sound.Refresh(new SurfaceTurnData(new List<Surface> { new Surface(fire, near) }));
        Assert.False(sound.Complete);
        Assert.False(sound.CanBeIntegrated(new Surface(fire, Tile(-1f, 0f))));
        // Once its last tile has become water, the group is complete, but its Transform is still
        // that of the first tile.
        sound.Refresh(new SurfaceTurnData(new List<Surface> { new Surface(water, near) }));
        Assert.True(sound.Complete);
        Assert.Same(first.transform, sound.Transform);
    }

    static void SurfaceTurn(params RoomTile[] fireTiles)
    {
        // The real Fire type from Resources is used, so the surfaces controller recognises these
        // tiles as fire.
        var fire = Resources.Load<SurfaceTypeData>("SurfaceTypes/Fire");
        Send(GameplayMessages.SURFACE_TURN_ENDED, new SurfaceTurnData(fireTiles.Select(tile => new Surface(fire, tile)).ToList()));
    }

    [Fact]
    public void NearFireTilesPlayOneLoopingSoundAFarOneASecondAndBothFadeWhenTheFireIsOut()
    {
        StartDungeon();
        RoomTile first = Tile(0f, 0f), near = Tile(2f, 0f), far = Tile(9f, 0f);

        SurfaceTurn(first, near);
        // The tiles at 0 and 2 form one group, which gives one sound at the first tile, on the
        // Surfaces bus with no mixer.
        Assert.Equal("Fire/Fire/(0.0, 0.0, 0.0)/Surfaces/", Played(Assert.Single(MasterAudio.Played)));
        SurfaceTurn(first, near, far);
        // The tile at 9 is too far to join, so a second looping sound starts there and the first
        // keeps playing.
        Assert.Equal(new[] { "(0.0, 0.0, 0.0)", "(9.0, 0.0, 0.0)" }, MasterAudio.Played.Select(s => s.Position.ToString()));
        Assert.All(MasterAudio.Played, s => Assert.True(s.Playing));

        SurfaceTurn();
        // An empty turn puts the fire out, and 1.1 seconds is enough for both sounds to fade and
        // stop.
        EngineLoop.RunSeconds(1.1f);
        Assert.All(MasterAudio.Played, s => Assert.False(s.Playing));
    }

    [Fact]
    public void ASurfaceOfAnotherTypeIsNotIntegrated()
    {
        var sound = new AudioSurface(new Surface(ScriptableObject.CreateInstance<SurfaceTypeData>(), Tile(0f, 0f)));

        // Two separately created surface types count as different, so the tiles do not merge even
        // one unit apart.
        Assert.False(sound.CanBeIntegrated(new Surface(ScriptableObject.CreateInstance<SurfaceTypeData>(), Tile(1f, 0f))));
    }

    [Fact]
    public void TheListenerFollowsWhereTheCameraLooksAtTheGroundOneUnitUp()
    {
        Camera camera = null;
        AudioListenerCameraFollower follower = null;
        EngineLoop.LoadScene("Dungeon", () =>
        {
            camera = new GameObject("Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 10f, -10f);
            camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            follower = new GameObject("Listener").AddComponent<AudioListenerCameraFollower>();
            EngineLoop.SetField(follower, "m_camera", camera);
        });

        EngineLoop.Frame();
        Assert.NotNull(follower.GetComponent<AudioListener>());
        // The camera at (0, 10, -10), pitched 45 degrees down, sees the ground at (0, 0, 0), and
        // the listener sits one unit above that point. The follower has also added an
        // AudioListener on the first frame.
        Assert.Equal(new Vector3(0f, 1f, 0f), follower.transform.position);

        camera.transform.position = new Vector3(3f, 10f, -6f);
        EngineLoop.Frame();
        // Moved to (3, 10, -6), the camera sees the ground 10 units ahead at (3, 0, 4), so the
        // listener moves to (3, 1, 4).
        Assert.Equal(new Vector3(3f, 1f, 4f), follower.transform.position);
    }
}
