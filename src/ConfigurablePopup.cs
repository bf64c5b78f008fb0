/*
 * Shows a popup when a dispatched message carries a PopupData: it fills the title and description,
 * rebuilds one button per caption, fades in and registers a hardware back-button handler. A button
 * press stores the action at that button's index in Actions, then Close fades out, deactivates the
 * object and only then runs the stored action. A close message that carries the same PopupData
 * instance shuts the popup without running any action. Subclasses change the listened message name
 * and the selection and trigger hooks.
 */
using com.ootii.Messages;
using Alvivik;
using System;
using TMPro;
using UnityEngine;

public class ConfigurablePopup : MonoBehaviour
{
	#region Public Static Fields
	public static string SHOW_POPUP = "POPUP_SHOW_CONFIGURABLE_POPUP";
    #endregion Public Static Fields

    #region Protected Constants
    protected const float POPUP_SHOW_TIME = 0.5f;
    #endregion Protected Constants

    #region Private Fields
    private PopupData m_popupData;

    private AlphaTransition m_transition;

    [SerializeField]
	private TextMeshProUGUI m_title;

	[SerializeField]
	private TextMeshProUGUI m_message;

	[SerializeField]
	private GameObject m_buttonsPanel;

	[SerializeField]
	private GameObject m_buttonPrefab;

	/// <summary>
	/// Registered in Awake and removed in OnDestroy, so the popup stays subscribed while its object
	/// is inactive.
	/// </summary>
	private MessageDispatcherUtility.Listener[] m_listeners;

	/// <summary>
	/// Holds the action chosen by the last selection until the fade-out ends; it is cleared after
	/// running or when a close message arrives.
	/// </summary>
	private Action m_actionOnClose;
    #endregion Private Fields

    #region Protected Methods
    /// <summary>
    /// Called once in Awake to register the show listener, so an override must return its name by
    /// then.
    /// </summary>
    protected virtual string GetPopupMessage()
    {
        return SHOW_POPUP;
    }
    #endregion Protected Methods

    #region Private Methods
    private void Awake()
    {
        // Needs a CanvasGroup on the same object; the transition fades that group's alpha.
        m_transition = new AlphaTransition( GetComponent<CanvasGroup>() );

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners( new MessageDispatcherUtility.Listener[]
        {
            new MessageDispatcherUtility.Listener( GetPopupMessage(), OnShowPopup ),
            new MessageDispatcherUtility.Listener( "MAP__CLOSE_POPUP_ONE_OR_TWO_BUTTON", OnClosePopup )
        } );
	} 

    private void Start() 
	{
        // Starts transparent and inactive, so nothing shows until the first show message.
        m_transition.SetOut();
        gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		MessageDispatcherUtility.RemoveListeners(m_listeners, true);
	}

	protected virtual void OnShowPopup(IMessage message)
	{
		// The message data must be a PopupData; any other type gives null here.
		m_popupData = message.Data as PopupData;

		m_title.text = m_popupData.Title;
        m_message.text = m_popupData.Description;

		RemoveOldButtons();
		// Button i is bound to Actions[i], so Captions and Actions must line up by index.
		CreateNewButtons(m_popupData.Captions);

		gameObject.SetActive(true); 
        // Added on every show and removed in Close, keeping one back-button registration per open
        // popup.
        HardwareBackButton.AddListener( OnBackButtonPressed );
        m_transition.MoveIn( POPUP_SHOW_TIME );
	}

    protected void OnClosePopup( IMessage message )
    {
        // Reference comparison: only the PopupData instance currently shown can close it, and
        // clearing the action first means nothing runs.
        if ( (message.Data as PopupData) == m_popupData )
        {
            m_actionOnClose = null;
            Close();
        }
    }

    private void RemoveOldButtons()
	{
		foreach (Transform child in m_buttonsPanel.transform)
		{
			Destroy(child.gameObject);
		}
	}

	private void CreateNewButtons(string[] captions)
	{
		for (int i = 0; i < captions.Length; i++)
		{
			GameObject newButton = Instantiate(m_buttonPrefab, m_buttonsPanel.transform);
			PopupButton newButtonScript = newButton.GetComponent<PopupButton>();
			newButtonScript.Init(i, ClosePopupWithOption, captions[i]);
		}
	}

	protected virtual void ClosePopupWithOption(int index)
    {
        // Example: captions {"Yes","No"} and pressing "No" gives index 1, so Actions[1] runs after
        // the fade-out.
        m_actionOnClose = m_popupData.Actions[index];
        Close();
    }

    private void SelectFirstOption(IMessage message)
    {
        if ( gameObject.activeInHierarchy )
        {
            ClosePopupWithOption( 0 );
        }
    }

    protected virtual void OnBackButtonPressed()
    {
        // The back button picks the last action, e.g. index 1 when there are two actions.
        ClosePopupWithOption( m_popupData.Actions.Length - 1 );
    }

    protected virtual void TriggerActionOnClose()
    {
        if ( m_actionOnClose != null )
        {
            m_actionOnClose();
            // Cleared after the call so the action runs at most once per selection.
            m_actionOnClose = null;
        }
    }

    protected void Close()
    {
        HardwareBackButton.RemoveListener( OnBackButtonPressed );
        // The action runs only after the fade-out has finished and the object is inactive.
        m_transition.MoveOut( POPUP_SHOW_TIME, 0f, () =>
            {
                gameObject.SetActive( false );
                TriggerActionOnClose();
            }
        );
    }
    #endregion Private Methods
}
