/*
 * Shows one save slot's summary and reports presses on it. SetSlotData fills the labels and marks
 * the slot as in use. ClearSlotData hides them and shows the empty label instead. EnableButton
 * turns interaction on or off. Presses on the slot and on its delete button become dispatcher
 * messages whose sender is this component and which carry no data. Any receiver must therefore
 * work out which slot was meant from the sender.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using com.ootii.Messages;

public class SaveSlotButton : MonoBehaviour
{
    const string COMPLETION_LOC_ID = "Menus/COMPLETION_LOC_ID";
    const string GOLD_LOC_ID = "Menus/GOLD_LOC_ID";

    [SerializeField] private Button m_button = null;
    [SerializeField] private TextMeshProUGUI m_saveNameLabel = null;
    [SerializeField] private TextMeshProUGUI m_goldAmountLabel = null;
    [SerializeField] private TextMeshProUGUI m_completionLabel = null;
    [SerializeField] private TextMeshProUGUI m_regionLabel = null;
    [SerializeField] private TextMeshProUGUI m_emptyLabel = null;
    [SerializeField] private Button m_deleteButton = null;
    [SerializeField] private Image m_corruptImage = null;

    public void SetSlotData( SaveSlotData data, bool corrupt = false )
    {
        m_saveNameLabel.text = data.SaveName;
        // Gold of 12345 gives "12,345 " plus the translated term, using the current culture's
        // group separator.
        m_goldAmountLabel.text = string.Format( "{0:n0}", data.Gold ) + " " + LocalizationManager.GetTermTranslation( GOLD_LOC_ID );
        // Progress of 40 gives "40%" with the translated term appended directly, with no space.
        m_completionLabel.text = data.Progress + "%" + LocalizationManager.GetTermTranslation( COMPLETION_LOC_ID );
        m_regionLabel.text = data.CurrentRegion;
        // The corrupt marker is set independently of the in-use state, so a corrupt slot still
        // shows its data.
        m_corruptImage.gameObject.SetActive( corrupt );

        SetSlotInUse( true );
    }

    public void ClearSlotData()
    {
        SetSlotInUse( false );
        // SetSlotInUse leaves the corrupt image alone, so clearing must hide it here explicitly.
        m_corruptImage.gameObject.SetActive( false );
    }

    private void SetSlotInUse( bool isInUse )
    {
        m_saveNameLabel.enabled = isInUse;
        m_goldAmountLabel.enabled = isInUse;
        m_completionLabel.enabled = isInUse;
        m_regionLabel.enabled = isInUse;
        m_emptyLabel.enabled = !isInUse;

        m_deleteButton.gameObject.SetActive( isInUse );
    }

    public void EnableButton( bool enable )
    {
        m_button.enabled = enable;
        // An inactive delete button (an empty slot) stays disabled even when enable is true.
        m_deleteButton.enabled = m_deleteButton.gameObject.activeSelf ? enable : false;
    }

    public void OnPressed()
    {
        MessageDispatcher.SendMessage( this, "TITLE_MENU__ON_SLOT_SELECTED", null, 0 );
    }

    public void OnDeleted()
    {
        MessageDispatcher.SendMessage( this, "TITLE_MENU__DELETE_SLOT", null, 0 );
    }
}
