/*
 * Popup variant with a text field: it listens for POPUP_INPUT_TEXT, prefills the field from
 * PopupInputData's default text, then focuses it once the base show has run. A selection picks a
 * callback from Callbacks by button index, and after the fade-out that callback receives the
 * field's text. Its own Action<string> field hides the base action field, so only its overridden
 * trigger uses it.
 */
using com.ootii.Messages;
using System;
using TMPro;
using UnityEngine;

public class ConfigurablePopupInputText : ConfigurablePopup
{
    #region Public Static Fields
    public static string POPUP_INPUT_TEXT = "POPUP_INPUT_TEXT";
    #endregion Public Static Fields

    #region Serialized Fields
    [SerializeField]
    private TMP_InputField m_inputField;
    #endregion Serialized Fields

    #region Public Properties
    public TMP_InputField InputField => m_inputField;
    #endregion Public Properties

    #region Private Fields
    private PopupInputData m_popupInputData;

    private Action<string> m_actionOnClose;
    #endregion Private Fields

    #region Protected Methods
    protected override string GetPopupMessage()
    {
        return POPUP_INPUT_TEXT;
    }

    protected override void OnShowPopup( IMessage message )
    {
        m_popupInputData = message.Data as PopupInputData;
        // Set before the base call activates the object and fades it in, so the default text is
        // already in place when it appears.
        m_inputField.text = m_popupInputData.DefaultText;

        base.OnShowPopup( message );

        // Done after the base call has activated the object, so the field can take focus.
        m_inputField.Select();
        m_inputField.ActivateInputField();
    }

    protected override void ClosePopupWithOption( int index )
    {
        m_actionOnClose = m_popupInputData.Callbacks[index];
        Close();
    }

    protected override void TriggerActionOnClose()
    {
        if ( m_actionOnClose != null )
        {
            // The callback gets the text as it stands when the fade-out ends.
            m_actionOnClose( m_inputField.text );
            m_actionOnClose = null;
        }
    }

    protected override void OnBackButtonPressed()
    {
        // Back picks the last callback, mirroring the base popup.
        ClosePopupWithOption( m_popupInputData.Callbacks.Length - 1 );
    }
    #endregion Protected Methods
}
