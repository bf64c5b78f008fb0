/*
 * A popup button holding an option index and a callback. Init sets both, and OnPressed reports the
 * index to that callback. ConfigurablePopup creates one per caption and passes its selection
 * method, so a press chooses the action at that index.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopupButton : MonoBehaviour
{
    #region Private Fields
    private Action<int> m_OnPressed;

    private int m_optionIndex;
    #endregion Private Fields

    #region Serialized Fields
    [SerializeField]
    private TextMeshProUGUI m_caption;
    #endregion Serialized Fields

    #region Monobehaviour Methods
    private void Awake()
    {
        
    }
    #endregion Monobehaviour Methods

    public void Init(int optionIndex, Action<int> onPressed, string caption)
    {
        m_optionIndex = optionIndex;
        m_OnPressed = onPressed;
		m_caption.text = caption;
    }

    public void OnPressed() 
    {
        // Before Init the callback is null, so a press does nothing.
        m_OnPressed?.Invoke(m_optionIndex);
    }
}
