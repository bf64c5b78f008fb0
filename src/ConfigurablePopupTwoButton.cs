/*
 * Same configurable popup, shown by the two-button map message instead.
 */
using com.ootii.Messages;

public class ConfigurablePopupTwoButton : ConfigurablePopup
{
    #region Protected Methods
    protected override string GetPopupMessage()
    {
        return "MAP__SHOW_POPUP_TWO_BUTTONS";
    }
    #endregion Protected Methods
}
