using System;
using UnityEngine;

namespace Alvivik.GameServices
{
    /// <summary>
    /// The achievements of the platform's game service, reached through its IGameServices backend:
    /// Game Center on iOS, the logging dummy in the editor, Google Play elsewhere.
    /// </summary>
    public class Achievements
    {
        public enum Status
        {
            SUCCESS,
            FAILED
        }

        IGameServices m_services;
        Action<Status> m_onCompleted;
        bool m_succeeded = false;

        public Achievements()
        {
            if( Application.platform == RuntimePlatform.IPhonePlayer )
            {
                m_services = new GameServices_iOS();
            }
            else if( Application.isEditor )
            {
                m_services = new GameServices_EditorDummy();
            }
            else
            {
                m_services = new GameServices_GooglePlay();
            }
        }

        /// <summary>
        /// Reports SUCCESS once the player is signed in to the service (at once when already signed
        /// in), and FAILED for each failed sign-in before that.
        /// </summary>
        public void Init( Action<Status> onCompleted )
        {
            m_onCompleted = onCompleted;
            m_services.Initialise( new LeaderboardBase[ 0 ], new Achievement[ 0 ], OnSignedIn, OnSignInFailed, null );

            if( m_services.SignedIn )
            {
                OnSignedIn();
            }
        }

        public void ShowAchievements()
        {
            m_services.ShowAchievements();
        }

        public void ResetAchievements()
        {
            m_services.ResetAchievements();
        }

        public void SubmitAchievement( string id, long value, long target )
        {
            m_services.SubmitAchievement( id, value, target );
        }

        void OnSignedIn()
        {
            if( m_succeeded == false )
            {
                m_succeeded = true;
                m_onCompleted( Status.SUCCESS );
            }
        }

        void OnSignInFailed()
        {
            if( m_succeeded == false )
            {
                m_onCompleted( Status.FAILED );
            }
        }
    }
}
