/*
 * Keeps language, music and effects volume, haptics and a rate-app counter in PlayerPrefs and
 * applies them to the systems that use them. On Start, each setting is applied from its stored
 * value when its key exists. Otherwise it is seeded from the live system's current value through
 * the matching setter, which also stores it. Volume changes are broadcast as messages instead of
 * being set on the audio system directly.
 */
using UnityEngine;

public class PlayerPreferencesManager : MonoBehaviour
{
	#region Static consts
	/// <summary>
	/// These keys are public static fields, not consts; reassigning one at runtime means values
	/// stored under the old key are no longer read.
	/// </summary>
	public static string LANGUAGE_KEY= "LANGUAGE";
	public static string MUSIC_VOLUME_KEY = "MUSIC_VOLUME";
	public static string FX_VOLUME_KEY = "FX_VOLUME";
	public static string HAPTICS_KEY = "HAPTICS";
	public static string RATE_APP_REMINDER = "RATE_APP_REMINDER";
	#endregion

    #region Language
    public static void SetLanguage ( string language )
	{
		PlayerPrefs.SetString ( LANGUAGE_KEY, language );
		I2.Loc.LocalizationManager.CurrentLanguage = language;
		PlayerPrefs.Save ();
	}
	#endregion

	#region Volumes methods
	public static float GetMusicVolume ()
	{
		// A missing key reads as full volume, 1.
		return PlayerPrefs.GetFloat ( MUSIC_VOLUME_KEY, 1f );
	}

	public static void SetMusicVolume ( float value )
	{
		PlayerPrefs.SetFloat ( MUSIC_VOLUME_KEY, value );
		com.ootii.Messages.MessageDispatcher.SendMessage ( null, "MAP__MUSIC_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue ( value ), 0f );
		PlayerPrefs.Save ();
	}

	public static float GetFXVolume ()
	{
		return PlayerPrefs.GetFloat ( FX_VOLUME_KEY, 1f );
	}

	public static void SetFXVolume ( float value )
	{
		PlayerPrefs.SetFloat ( FX_VOLUME_KEY, value );
		com.ootii.Messages.MessageDispatcher.SendMessage ( null, "MAP__FX_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue ( value ), 0f );
		PlayerPrefs.Save ();
	}
	#endregion

	#region Haptic methods
	public static bool GetHapticsValue ()
	{
		// A missing key reads 0, which is false; only positive values count as enabled.
		return PlayerPrefs.GetInt ( HAPTICS_KEY) > 0;
	}
	public static void SetHapticsValue(bool currentValue)
	{
		PlayerPrefs.SetInt ( HAPTICS_KEY, currentValue == false ? 0 : 1 );
		HapticFeedbackWrapper.HapticEnabled = currentValue;
		PlayerPrefs.Save();
	}
	#endregion
    
	#region Rate counter
	public static int GetRateAppReminder()
	{
		return PlayerPrefs.GetInt ( RATE_APP_REMINDER);
	}
	public static void SetRateAppReminder(int currentValue)
	{
		// Unlike the other setters this one does not call PlayerPrefs.Save, so the value is
		// written to disk only by a later Save call.
		PlayerPrefs.SetInt ( RATE_APP_REMINDER, currentValue );
	}
	#endregion

	#region Unity functions
	void Start ()
	{
		InitializeLanguage ();
		InitializeVolumes ();
		InitializeHaptics ();
		InitializeRateCounter ();
	}

	private void InitializeRateCounter ()
	{
		if ( !PlayerPrefs.HasKey ( RATE_APP_REMINDER ) )
		{ 
			SetRateAppReminder(0);
		}
		
	}

	private void InitializeHaptics ()
	{
		if ( PlayerPrefs.HasKey ( HAPTICS_KEY ) )
		{ 
			HapticFeedbackWrapper.HapticEnabled = GetHapticsValue();
		}
		else
		{
			// On first run the wrapper's current state is kept and stored, so it becomes the saved
			// preference.
			SetHapticsValue(HapticFeedbackWrapper.HapticEnabled);
		}
	}

	private void InitializeLanguage ()
	{
		if ( PlayerPrefs.HasKey ( LANGUAGE_KEY ) )
		{
			I2.Loc.LocalizationManager.CurrentLanguage = PlayerPrefs.GetString ( LANGUAGE_KEY );
		}
		else
		{
			SetLanguage ( I2.Loc.LocalizationManager.CurrentLanguage );
		}
	}

	private void InitializeVolumes ()
	{
		if ( PlayerPrefs.HasKey ( MUSIC_VOLUME_KEY ) )
		{
			// A stored value is only broadcast; it is not written again.
			var volume = PlayerPrefs.GetFloat ( MUSIC_VOLUME_KEY, 1f );
			com.ootii.Messages.MessageDispatcher.SendMessage ( null, "MAP__MUSIC_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue ( volume ), 0f );
		}
		else
		{
			// On first run the music preference is seeded from the playlist master volume and
			// broadcast by the setter.
			SetMusicVolume ( DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume );
		}

		if ( PlayerPrefs.HasKey ( FX_VOLUME_KEY ) )
		{
			var volume = PlayerPrefs.GetFloat ( FX_VOLUME_KEY, 1f );
			com.ootii.Messages.MessageDispatcher.SendMessage ( null, "MAP__FX_VOLUME_CHANGE", new MessageDispatcherBasicTypes.FloatValue ( volume ), 0f );
		}
		else
		{
			// Effects are seeded from the overall master volume level.
			SetFXVolume ( DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel );
		}
	}
	#endregion
}
