/*
 * Fills the settings dropdowns. The language dropdown lists every localisation language, each name
 * translated as a term, and selects the current language. Refresh retranslates the labels in
 * place. The haptics dropdown appears only when the device supports haptic feedback, with Enabled
 * at index 0 and Disabled at index 1.
 */
using I2.Loc;
using System.Collections.Generic;
using TMPro;

public static class SettingsOptions
{
	public static void InitialiseLanguageDropDown(TMP_Dropdown dropdown)
	{
		// Init options
		var listToUse = LocalizationManager.GetAllLanguages().ConvertAll(language => LocalizationManager.GetTermTranslation(language));
		dropdown.options = listToUse.ConvertAll(language => new TMP_Dropdown.OptionData( language ) );
		// Matched by translated text, so the option index equals the language's position in
		// GetAllLanguages.
		dropdown.value = listToUse.IndexOf(LocalizationManager.GetTermTranslation(LocalizationManager.CurrentLanguage));
	}

	public static void RefreshLanguageDropDown(TMP_Dropdown dropdown)
	{
		var allLanguages = LocalizationManager.GetAllLanguages();

		for (var i = 0; i < dropdown.options.Count; i++)
		{
			// Relies on the options keeping the order and count set by InitialiseLanguageDropDown.
			dropdown.options[i].text = LocalizationManager.GetTermTranslation(allLanguages[i]);
		}

		dropdown.RefreshShownValue();
	}

    public static void RefreshHapticsDropDown( TMP_Dropdown dropdown )
    {
        if ( iOSHapticFeedback.Instance.SupportsHapticFeedback() )
        {
            // The dropdown's parent object is toggled, not the dropdown alone.
            dropdown.transform.parent.gameObject.SetActive( true );

            var listToUse = new List<TMP_Dropdown.OptionData>();
            listToUse.Add( new TMP_Dropdown.OptionData( LocalizationManager.GetTermTranslation( "New/ENABLED" ) ) );
            listToUse.Add( new TMP_Dropdown.OptionData( LocalizationManager.GetTermTranslation( "New/DISABLED" ) ) );
            dropdown.options = listToUse;
            // A stored true selects option 0, the enabled label.
            dropdown.value = PlayerPreferencesManager.GetHapticsValue() ? 0 : 1;
        }
        else
        {
            dropdown.transform.parent.gameObject.SetActive( false );
        }
    }
}
