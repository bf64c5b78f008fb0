/*
 * Adapts the static GooglePlayConnection to IGameServicesConnection. Initialize hooks the
 * connection's connect, disconnect and connection-result events to the three settable callbacks,
 * and SignIn and SignOut drive the connection's shared instance. Each callback is read when its
 * event fires, not when Initialize runs, so it may be set before or after Initialize. A callback
 * left unset is skipped.
 */
using System;
using UnityEngine;

namespace Alvivik.GameServices
{
    /// <summary>
    /// Sign-in to Google Play Games through the SA package's connection.
    /// </summary>
    public class GameServicesConnection_GooglePlay : IGameServicesConnection
    {
        public Action OnSignedOut { private get; set; }
        public Action OnSignInFailed { private get; set; }
        public Action OnSignInSuceeded { private get; set; }

        public void Initialize( MonoBehaviour owner, Action onInitialized )
        {
            // Each lambda reads the property through its private getter at the moment the event
            // fires.
            GooglePlayConnection.ActionPlayerConnected += () => Launch( OnSignInSuceeded );
            GooglePlayConnection.ActionPlayerDisconnected += () => Launch( OnSignedOut );
            // A successful result raises nothing here, so within this class success is reported
            // only by the ActionPlayerConnected handler above.
            GooglePlayConnection.ActionConnectionResultReceived += result =>
            {
                if( result.code != GP_ConnectionResultCode.SUCCESS )
                {
                    Launch( OnSignInFailed );
                }
            };
            onInitialized();
        }

        public GameServicesConnectionState.ConnectionState GetState()
        {
            switch( GooglePlayConnection.State )
            {
                case GPConnectionState.STATE_CONNECTED:
                    return GameServicesConnectionState.ConnectionState.Connected;
                case GPConnectionState.STATE_CONNECTING:
                    return GameServicesConnectionState.ConnectionState.Connecting;
                // Every other state of the connection maps to Disconnected.
                default:
                    return GameServicesConnectionState.ConnectionState.Disconnected;
            }
        }

        public void SignIn()
        {
            GooglePlayConnection.Instance.Connect();
        }

        public void SignOut()
        {
            GooglePlayConnection.Instance.Disconnect();
        }

        /// <summary>
        /// Invokes the callback only when one is set.
        /// </summary>
        private void Launch( Action action )
        {
            if( action != null )
            {
                action();
            }
        }
    }
}
