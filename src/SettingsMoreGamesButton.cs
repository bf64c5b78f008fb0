using System;
using UnityEngine;

public class SettingsMoreGamesButton : MonoBehaviour
{
	[ SerializeField ]
	private String m_pcURL = String.Empty;

	[ SerializeField ]
	private String m_iOSURL = String.Empty;

	[ SerializeField ]
	private String m_androidURL = String.Empty;

	public void OnTapped()
	{
		String url = m_pcURL;

#if UNITY_IOS
		url = m_iOSURL;
#elif UNITY_ANDROID
		url = m_androidURL;
#endif

		Application.OpenURL(url);
	}
}
