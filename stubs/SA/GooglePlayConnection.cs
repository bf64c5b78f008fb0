// Stand-in for the Google Play sign-in service of the SA package. The host sets whether the player
// signs in (PlayerSignsIn); a connection resolves one second later.
using System;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS = 0, SIGN_IN_REQUIRED = 4, CANCELED = 13 }

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
}

public class GooglePlayConnection
{
    static GooglePlayConnection s_instance;
    public static bool PlayerSignsIn = true;

    static GooglePlayConnection()
    {
        EngineLoop.PackageReset += () =>
        {
            State = GPConnectionState.STATE_UNCONFIGURED; PlayerSignsIn = true;
            ActionPlayerConnected = null; ActionPlayerDisconnected = null; ActionConnectionResultReceived = null;
        };
    }

    public static GooglePlayConnection Instance { get { return s_instance ?? (s_instance = new GooglePlayConnection()); } }
    public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_UNCONFIGURED;

    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        if (State == GPConnectionState.STATE_CONNECTED || State == GPConnectionState.STATE_CONNECTING) return;
        State = GPConnectionState.STATE_CONNECTING;
        Debug.Log("[Google Play] sign-in screen");
        // The sign-in outcome here comes only from PlayerSignsIn after a fixed one-second wait,
        // not from a real sign-in screen or account.
        EngineLoop.After(1f, () =>
        {
            if (State != GPConnectionState.STATE_CONNECTING) return;
            bool signedIn = PlayerSignsIn;
            State = signedIn ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
            Debug.Log("[Google Play] " + (signedIn ? "signed in" : "sign-in cancelled"));
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = signedIn ? GP_ConnectionResultCode.SUCCESS : GP_ConnectionResultCode.CANCELED });
            if (signedIn) ActionPlayerConnected?.Invoke();
        });
    }

    public void Disconnect()
    {
        if (State == GPConnectionState.STATE_DISCONNECTED) return;
        State = GPConnectionState.STATE_DISCONNECTED;
        Debug.Log("[Google Play] signed out");
        ActionPlayerDisconnected?.Invoke();
    }
}
