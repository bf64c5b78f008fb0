// Stand-in for the saved games (cloud save) service of the SA package's Google Play part: one saved
// game per name, kept for the signed-in player. The host sets the cloud's contents (Snapshots) and
// whether the service answers (Online); an answer arrives one second after the request.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlaySavedGamesManager
{
    static GooglePlaySavedGamesManager s_instance;

    /// <summary>The cloud's saved games by name.</summary>
    public static readonly Dictionary<string, string> Snapshots = new Dictionary<string, string>();
    /// <summary>False when the network is down: requests get no answer.</summary>
    public static bool Online = true;

    static GooglePlaySavedGamesManager()
    {
        EngineLoop.PackageReset += () => { Snapshots.Clear(); Online = true; };
    }

    public static GooglePlaySavedGamesManager Instance { get { return s_instance ?? (s_instance = new GooglePlaySavedGamesManager()); } }

    /// <summary>Answers with the saved game's data, or null when the player has none.</summary>
    public void Load(string name, Action<string> onLoaded)
    {
        Debug.Log("[Google Play] load saved game " + name);
        Answer(() => onLoaded(Snapshots.TryGetValue(name, out string data) ? data : null));
    }

    public void Save(string name, string data)
    {
        Debug.Log("[Google Play] save saved game " + name);
        Answer(() => Snapshots[name] = data);
    }

    static void Answer(Action answer)
    {
        if (!Online || GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) return;
        EngineLoop.After(1f, answer);
    }
}
