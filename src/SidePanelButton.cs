using com.ootii.Messages;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button at the side of a panel that fades in with a caption and, when pressed, sends the
/// message it was shown with.
/// </summary>
public class SidePanelButton : MonoBehaviour
{
    private const float FADE_TIME = 0.5f;

    [SerializeField]
    private Button m_button;

    [SerializeField]
    private Localize m_caption;

    private Alvivik.AlphaTransition m_transition;

    private string m_messageOnPress;

    public void ShowButton( string captionTerm, string messageOnPress, bool animate )
    {
        m_caption.Term = captionTerm;
        m_messageOnPress = messageOnPress;
        m_button.interactable = true;

        GetTransition().MoveIn( animate ? FADE_TIME : 0f );
    }

    /// <summary>
    /// Stops presses at once; the button then fades out, or vanishes on the next frame when not
    /// animated.
    /// </summary>
    public void HideButton( bool animate )
    {
        m_button.interactable = false;

        GetTransition().MoveOut( animate ? FADE_TIME : 0f );
    }

    public void OnPressed()
    {
        MessageDispatcher.SendMessage( this, m_messageOnPress, null, 0f );
    }

    private Alvivik.AlphaTransition GetTransition()
    {
        if( m_transition == null )
        {
            m_transition = new Alvivik.AlphaTransition( GetComponent<CanvasGroup>(), 1f );
        }
        return m_transition;
    }

    private void OnDestroy()
    {
        if( m_transition != null )
        {
            m_transition.OnDestroy();
        }
    }
}
