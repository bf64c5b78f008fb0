/*
 * Builds a three-button popup that asks whether to keep local or cloud save data, and hands it to
 * the popup system through a SHOW_POPUP message. Each button resolves the cloud manager's data
 * conflict with the matching resolution type. Cancel resolves with Ignore and also signs out of
 * game services.
 */
using I2.Loc;
using System;
using Alvivik.GameServices;

public static class GooglePlayDataOverridePopup
{
    /// <summary>
    /// Localization terms that are translated each time the popup is built.
    /// </summary>
    private const string OVERRIDE_POPUP_TITLE = "Menus/OVERRIDE_POPUP_TITLE";
    private const string OVERRIDE_POPUP_DESCRIPTION = "Menus/OVERRIDE_POPUP_DESCRIPTION";
    private const string OVERRIDE_POPUP_KEEP_LOCAL = "Menus/OVERRIDE_POPUP_KEEP_LOCAL";
    private const string OVERRIDE_POPUP_KEEP_CLOUD = "Menus/OVERRIDE_POPUP_KEEP_CLOUD";
    private const string CANCEL = "Menus/CANCEL";

    public static void ShowPopup()
    {
        string popupTitle = LocalizationManager.GetTranslation( OVERRIDE_POPUP_TITLE );
        string popupDescription = LocalizationManager.GetTranslation( OVERRIDE_POPUP_DESCRIPTION );
        string[] buttonLabels = { LocalizationManager.GetTranslation( OVERRIDE_POPUP_KEEP_LOCAL ), LocalizationManager.GetTranslation( OVERRIDE_POPUP_KEEP_CLOUD ), LocalizationManager.GetTranslation( CANCEL ) };
        // Actions are paired with labels by index, so this order must match the label array: keep
        // local, keep cloud, cancel.
        Action[] buttonActions = new Action[3];
        buttonActions[ 0 ] = OnKeepLocal;
        buttonActions[ 1 ] = OnKeepCloud;
        buttonActions[ 2 ] = OnCancel;

        PopupData data = new PopupData( popupTitle, popupDescription, buttonLabels, buttonActions );

		// Sent with a null sender and zero delay.
		com.ootii.Messages.MessageDispatcher.SendMessage( null, ConfigurablePopup.SHOW_POPUP, data, 0.0f );
    }

    private static void OnKeepLocal()
    {
        Singleton<SaveDataManager>.Instance.CloudManager.ResolveDataWith( WQCloudSaveManager.ResolutionType.KeepLocal );
    }

    private static void OnKeepCloud()
    {
        Singleton<SaveDataManager>.Instance.CloudManager.ResolveDataWith( WQCloudSaveManager.ResolutionType.KeepCloud );
    }

    private static void OnCancel()
    {
        // Ignore is resolved before signing out, so the pending conflict is closed first.
        Singleton<SaveDataManager>.Instance.CloudManager.ResolveDataWith( WQCloudSaveManager.ResolutionType.Ignore );
        Singleton<GameServicesConnectionManager>.Instance.SignOut();
    }
}
