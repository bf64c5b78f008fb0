/*
 * Tapping sends SHOW_ACHIEVEMENTS with no delay. Awake always activates the Google Play object and
 * hides the iOS one.
 */
using UnityEngine;

using MessageDispatcher = com.ootii.Messages.MessageDispatcher;

public class ShowAchievements : MonoBehaviour 
{
	[SerializeField] private GameObject m_GooglePlayVersion = null;
	[SerializeField] private GameObject m_iOSVersion = null;

	public void Awake()
	{
		m_GooglePlayVersion.SetActive( true );
		m_iOSVersion.SetActive( false );
	}

	public void OnTap()
	{
		MessageDispatcher.SendMessage( AchievementMessages.SHOW_ACHIEVEMENTS, 0.0f );
	}
}
