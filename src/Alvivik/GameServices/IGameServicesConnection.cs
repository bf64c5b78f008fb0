using System;
using UnityEngine;

namespace Alvivik.GameServices
{
    /// <summary>
    /// One platform's sign-in to its online game service.
    /// </summary>
    public interface IGameServicesConnection
    {
        Action OnSignedOut { set; }
        Action OnSignInFailed { set; }
        Action OnSignInSuceeded { set; }

        /// <summary>
        /// Wires the platform's events, then runs onInitialized.
        /// </summary>
        void Initialize( MonoBehaviour owner, Action onInitialized );
        GameServicesConnectionState.ConnectionState GetState();
        void SignIn();
        void SignOut();
    }
}
