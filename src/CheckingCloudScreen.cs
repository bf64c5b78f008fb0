/*
 * Shows a waiting overlay while save data is still initializing or a cloud download is running,
 * and hides it once SaveDataManager reports it is ready. Either of two messages triggers a check.
 * If data is not ready, the screen opens and Update repeats the check every frame until it is.
 * Close then stops polling, reloads the slot screen from the loaded data and fades out. Ten
 * seconds after opening, extra text and a button appear that offer to disable cloud save through a
 * two-button popup, which Close dismisses if it is still showing.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CheckingCloudScreen : MonoBehaviour
{
	[SerializeField] float m_transitionTime = 0.5f;
	[SerializeField] PickSaveScreen m_slotsScreen = null;
	[SerializeField] TMPro.TextMeshProUGUI m_waitExtraText = null;
	[SerializeField] Button m_disableCloudButton = null;

	const string DISABLE_CLOUD_TITLE_TEXT_ID = "TitleMenu/DISABLE_CLOUD";
	const string DISABLE_CLOUD_BODY_TEXT_ID = "TitleMenu/DISABLE_CLOUD_POPUP_MESSAGE";
	const string OK_TEXT_ID = "Menus/OK";
	const string CANCEL_TEXT_ID = "Menus/CANCEL";

	private Alvivik.AlphaTransition m_transition;
	private MessageDispatcherUtility.Listener[] m_listeners;
	LoadingSpinner m_spinner;
	/// <summary>
	/// Gates the per-frame polling in Update; Open sets it and Close clears it.
	/// </summary>
	bool m_check = false;
	Timer m_timer = null;
	PopupData m_popupData = null;
	private void Awake ()
	{
		m_listeners = MessageDispatcherUtility.CreateAndAddListeners (
		new MessageDispatcherUtility.Listener ( "TITLE_MENU__SPLASH_FINISHED", new com.ootii.Messages.MessageHandler ( Show ) ),
		new MessageDispatcherUtility.Listener ( "TITLE_MENU__ON_FORCE_CLOUD_CHECK", new com.ootii.Messages.MessageHandler ( Show ) )
		);
		m_transition = new Alvivik.AlphaTransition ( GetComponent<CanvasGroup> (), -1f );
		m_spinner = GetComponentInChildren<LoadingSpinner>();
	}

	public void OnDestroy ()
	{
		MessageDispatcherUtility.RemoveListeners ( m_listeners );
	}

	private void Start ()
	{
		// Starts hidden; the listeners registered in Awake are not removed here.
		gameObject.SetActive ( false );
		m_transition.SetOut ();
		m_spinner.Show(null);
	}

	private void Update ()
	{
		if ( m_check )
		{
			CheckInitialized ();
		}
	}

	void Open ()
	{
		gameObject.SetActive(true);
		m_transition.MoveIn ( m_transitionTime );
		m_check = true;
		m_waitExtraText.gameObject.SetActive ( false );
		m_disableCloudButton.gameObject.SetActive ( false );
		// Ten seconds after opening, ShowCancelButton reveals the wait text and the disable-cloud
		// button.
		m_timer = Timer.DelayedCall ( 10f, ShowCancelButton );
	}

	void ShowCancelButton()
	{
		// The finished timer is dropped so that Close does not try to stop or destroy it.
		m_timer = null;
		m_waitExtraText.gameObject.SetActive ( true );
		m_disableCloudButton.gameObject.SetActive ( true );
	}

	void Close ()
	{
		if ( m_timer != null )
		{
			m_timer.StopTimer();
			Destroy ( m_timer );
			m_timer = null;
		}
		m_check = false;
		// This runs on every Close, including when a message arrives after data is already ready
		// and the screen never opened.
		m_slotsScreen.UpdateFromCloudData ();
		if ( m_popupData != null )
		{
			com.ootii.Messages.MessageDispatcher.SendMessage ( this, "MAP__CLOSE_POPUP_ONE_OR_TWO_BUTTON", m_popupData, com.ootii.Messages.EnumMessageDelay.IMMEDIATE );
			m_popupData = null;
		}

		m_transition.MoveOut ( m_transitionTime, onComplete: delegate ()
		{
			gameObject.SetActive(false);
		} );
	}

	private void Show ( com.ootii.Messages.IMessage rmessage )
	{
		CheckInitialized ();
	}

	void CheckInitialized ()
	{
		// Ready means initialized and not downloading; only then does the overlay close.
		if ( SaveDataManager.IsInitialized && !SaveDataManager.IsDownloadingCloud )
		{
			Close ();
		}
		else if ( !gameObject.activeSelf ) //This code is here to catch the case that a force cloud download fails
		{
			Open ();
		}
	}

	public void OnDisableCloudPressed()
	{
		var title = LocalizationManager.GetTermTranslation ( DISABLE_CLOUD_TITLE_TEXT_ID );
		var body = LocalizationManager.GetTermTranslation ( DISABLE_CLOUD_BODY_TEXT_ID );
		var ok = LocalizationManager.GetTermTranslation ( OK_TEXT_ID );
		var cancel = LocalizationManager.GetTermTranslation ( CANCEL_TEXT_ID );

		// Kept in a field so Close can dismiss the popup if data becomes ready before the player
		// answers; the cancel action is null.
		m_popupData = new PopupData (
				title,
				body,
				ok,
				cancel,
				()=> { SaveDataManager.DisableCloudSave(); },
				null
		);
		com.ootii.Messages.MessageDispatcher.SendMessage ( this, "MAP__SHOW_POPUP_TWO_BUTTONS", m_popupData, com.ootii.Messages.EnumMessageDelay.IMMEDIATE );
	}
}
