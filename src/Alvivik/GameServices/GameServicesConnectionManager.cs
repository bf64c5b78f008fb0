/*
 * Keeps a single Google Play game-services connection, relays its sign-in, failure and sign-out
 * callbacks as public events, and remembers the player's sign-in choice in PlayerPrefs. Awake
 * wires the callbacks, then initializes the connection and hands it InitialSignIn as the routine
 * that decides whether to sign in automatically. An explicit SignIn stores 1 and SignOut stores 0
 * under the auth key, so the last choice carries over to later launches. On a first run with no
 * stored choice, sign-in starts by itself unless the system language is Chinese.
 */
using System;
using UnityEngine;



namespace Alvivik.GameServices
{
    public class GameServicesConnectionManager : Singleton<GameServicesConnectionManager>
    {
        public GameServicesConnectionManager() : base()
        {

        }

        public event Action OnSignInSucceed;
        public event Action OnSignInFailed;
        public event Action OnSignedOut;

        bool m_isManualSignIn = false;
        public bool IsManualSignIn { get { return m_isManualSignIn; } }

        IGameServicesConnection m_connection = new GameServicesConnection_GooglePlay();
        
        readonly string GAME_CENTER_AUTH_KEY = "GAME_CENTER_AUTH";
        readonly string FIRST_RUN_KEY = "GAME_SEVICES_FIRST_RUN";

        public void SignIn()
        {
            // A request made while connecting or already connected is ignored, so repeated calls
            // never start a second attempt.
            if (m_connection != null
                && m_connection.GetState() != GameServicesConnectionState.ConnectionState.Connecting
                && m_connection.GetState() != GameServicesConnectionState.ConnectionState.Connected)
            {
                // Stays true until the success or failure callback clears it, letting handlers
                // tell a user-started attempt from other sign-ins.
                m_isManualSignIn = true;
                m_connection.SignIn();
                // Storing 1 here makes InitialSignIn sign in again on the next launch.
                PlayerPrefs.SetInt(GAME_CENTER_AUTH_KEY, 1);
            }
        }

        public void SignOut()
        {
            if(m_connection.GetState() == GameServicesConnectionState.ConnectionState.Connecting 
                || m_connection.GetState() == GameServicesConnectionState.ConnectionState.Connected)
            {
                m_connection.SignOut();
                // Storing 0 stops InitialSignIn from signing in automatically on later launches.
                PlayerPrefs.SetInt(GAME_CENTER_AUTH_KEY, 0);
            }
        }

        public bool IsConnected()
        {
            return m_connection.GetState() == GameServicesConnectionState.ConnectionState.Connected;
        }

        public GameServicesConnectionState.ConnectionState GetState()
        {
            return m_connection.GetState();
        }


        void Awake()
        {
            if (m_connection != null)
            {
                m_connection.OnSignedOut = () => LaunchAction(OnSignedOut);

                // The event is raised before the flag is cleared, so handlers still read
                // IsManualSignIn as true for a manual attempt.
                m_connection.OnSignInFailed = () =>
                {
                    LaunchAction(OnSignInFailed);
                    m_isManualSignIn = false;
                };

                m_connection.OnSignInSuceeded = () =>
                {
                    LaunchAction(OnSignInSucceed);
                    m_isManualSignIn = false;
                };

                m_connection.Initialize(this, InitialSignIn);
            }
        }

        void InitialSignIn()
        {
            bool shouldAutoSignIn = PlayerPrefs.GetInt(GAME_CENTER_AUTH_KEY, 0) == 1;
            // Only the key's presence counts, and it is written right below, so firstRun is true
            // on the very first call only.
            bool firstRun = !PlayerPrefs.HasKey(FIRST_RUN_KEY);

            PlayerPrefs.SetInt(FIRST_RUN_KEY, 0);

            // Fresh install in English: auth key missing gives false, firstRun is true, so SignIn
            // runs and stores 1, and every later launch takes this branch.
            if (shouldAutoSignIn)
            {
                SignIn();
            }
            else if (firstRun && !SystemLanguageIsChinese())
            {
                SignIn();
            }
        }

        /// <summary>
        /// An event with no subscribers is null, so it is checked before invoking.
        /// </summary>
        void LaunchAction(Action action)
        {
            if(action != null)
            {
                action();
            }
        }

        bool SystemLanguageIsChinese()
        {
            if(Application.systemLanguage == SystemLanguage.Chinese
                || Application.systemLanguage == SystemLanguage.ChineseSimplified
                || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                return true;
            }

            return false;
        }
    }
    
    public class GameServicesConnectionState
    {
        /// <summary>
        /// Disconnected is 0, so Connecting is 1 and Connected is 2.
        /// </summary>
        public enum ConnectionState
        {
            Disconnected = 0,
            Connecting,
            Connected
        }
    }
}
