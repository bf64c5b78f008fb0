/*
 * Same configurable popup, shown by the one-button map message instead.
 */
using com.ootii.Messages;

public class ConfigurablePopupOneButton : ConfigurablePopup
{
    #region Protected Methods
    protected override string GetPopupMessage()
    {
        return "MAP__SHOW_POPUP_ONE_BUTTON";
    }
    #endregion Protected Methods
}
