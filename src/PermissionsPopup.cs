/*
 * Fading popup that shows either its request message or its fail message. It invokes the stored
 * callback only after the fade-out started by a button press has finished. Each ShowRequest or
 * ShowFail call replaces the previous callback.
 */
using System;
using I2.Loc;
using UnityEngine;

public class PermissionsPopup : MonoBehaviour
{
	#region Public fields
	public const float FADE_TIME = 1f;
	#endregion
	#region Inspector fields
	[SerializeField] GameObject m_requestMessage;
	[SerializeField] GameObject m_failMessage;

	private Alvivik.AlphaTransition m_transition;
	#endregion

	#region Fields
	Action m_onResult;
	#endregion

	#region Methods

	protected void Awake ()
	{
		m_transition = new Alvivik.AlphaTransition ( GetComponent<CanvasGroup> (), -1f );
		m_transition.SetOut();
	}

	public void ShowRequest ( Action onResult )
	{
		m_onResult = onResult;
		m_requestMessage.SetActive ( true );
		m_failMessage.SetActive ( false );
		Show();
	}

	public void ShowFail ( Action onResult )
	{
		m_onResult = onResult;
		m_requestMessage.SetActive ( false );
		m_failMessage.SetActive ( true );
		Show();
	}

	/// <summary>
	/// m_onResult must have been set by ShowRequest or ShowFail first; the callback fires after the
	/// one-second fade.
	/// </summary>
	public void ButtonPressed()
	{
		m_transition.MoveOut ( FADE_TIME, onComplete: delegate ()
		{
			m_onResult();
		} );
	}

	void Show()
	{
		m_transition.MoveIn ( FADE_TIME );
	}
	#endregion
}
