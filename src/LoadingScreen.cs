/*
 * Full-screen loading overlay. The Show overloads fill the title, subtitle, description and image,
 * either from a LoadingScreenConfig or from a default scriptable asset. Activate then fades the
 * outer group in over FADE_TIME and calls back. The content group's alpha decides whether the text
 * is visible. Hide fades out and then deactivates the object. ShowContinueButton swaps the spinner
 * for a continue button once the spinner has faded out.
 */
using DG.Tweening;
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Seconds for each fade of both the fade group and the content group.
    /// </summary>
    public const float FADE_TIME = 2f;

    private const string CONTINUE_LOC_ID = "LOADING_SCREEN_CONTINUE";
    #endregion Constants

    #region Serialized Fields
    [SerializeField]
    private CanvasGroup m_fadeGroup;

    [SerializeField]
    private CanvasGroup m_contentGroup;

    [SerializeField]
    private RawImage m_questImage;

    [SerializeField]
    private TextMeshProUGUI m_title;

    [SerializeField]
    private TextMeshProUGUI m_subTitle;

    [SerializeField]
    private TextMeshProUGUI m_description;

    [SerializeField]
    private SidePanelButton m_button;

    [SerializeField]
    private LoadingSpinner m_loadingSpinner;

    [SerializeField]
    private LoadingScreenDataScriptable m_defaultLoadingScreen;
    #endregion Serialized Fields

    /// <summary>
    /// Kept so that Activate can stop a hide that is still fading.
    /// </summary>
    private Tween m_hideTween;

    #region Enum Definition
    public enum LoadingScreenType
    {
        Enter,
        ExitSuccess,
        ExitFail,
        /// <summary>
        /// A count rather than a screen: LoadingScreenConfigCreator loops up to it, so new types go
        /// above this entry.
        /// </summary>
        NumLoadingScreenTypes
    }
    #endregion Enum Definition

    #region Private Methods
    protected void Awake()
    {
        // Starts inactive and fully transparent until a Show call.
        gameObject.SetActive( false );
        m_fadeGroup.alpha = 0f;
    }
    #endregion Private Methods

    #region Public Methods
    public void Show( LoadingScreenConfig config, Action onComplete )
    {
        // Text comes from the config, and the image from the default asset unless the config has a
        // texture.
        SetData( config, m_defaultLoadingScreen );
        m_contentGroup.alpha = 1f;
        Activate( onComplete );
    }

    public void Show( Action onComplete )
    {
        SetData( m_defaultLoadingScreen );
        m_contentGroup.alpha = 1f;
        Activate( onComplete );
    }

    public void ShowImageOnly( Action onComplete )
    {
        // Hides the text block; the text fields keep whatever was set last.
        m_contentGroup.alpha = 0f;
        Activate( onComplete );
    }

    public void Hide()
    {
        // The object is deactivated only after the fade ends; a Show during this fade kills it.
        m_hideTween = m_fadeGroup.DOFade( 0f, FADE_TIME )
                   .OnComplete
                   (
                       () =>
                       {
                           gameObject.SetActive( false );
                       }
                    );

        m_button.HideButton( false );
    }

    public void RefreshText( LoadingScreenConfig config, Action onComplete )
    {
        // The image is left as it is, and the content fades in; onComplete must not be null.
        SetData( config, m_defaultLoadingScreen, false );
        m_contentGroup.DOFade( 1f, FADE_TIME )
                        .OnComplete
                        (
                            () =>
                            {
                                onComplete.Invoke();
                            }
                        );
    }

    public void RefreshText( Action onComplete )
    {
        SetData( m_defaultLoadingScreen );
        m_contentGroup.DOFade( 1f, FADE_TIME )
                        .OnComplete
                        (
                            () =>
                            {
                                onComplete.Invoke();
                            }
                        );
    }

    public void ShowContinueButton( string messageToSendOnContinue )
    {
        // The button appears only in the spinner's fade-out callback, about FADE_TIME after this
        // call.
        m_loadingSpinner.Hide( () =>
        {
            m_loadingSpinner.gameObject.SetActive( false );
            m_button.gameObject.SetActive( true );
            m_button.ShowButton( CONTINUE_LOC_ID, messageToSendOnContinue, true );
        } );
    }

    private void SetData( LoadingScreenConfig data, LoadingScreenDataScriptable defaultData, bool setImage = true )
    {
        m_title.text = data.Title;
        m_subTitle.text = data.SubTitle;
        m_description.text = data.Description;

        if( setImage )
        {
            // The default image is set first and replaced only when the config supplies a non-null
            // texture.
            m_questImage.texture = defaultData.Data.Image;

            if ( data.Texture != null )
                m_questImage.texture = data.Texture;
        }
    }

    private void SetData( LoadingScreenDataScriptable data )
    {
        // The term ids come from the asset's id base; a null or empty id yields empty text.
        m_title.text = GetTranslation( data.Data.GetTitle );
        m_subTitle.text = GetTranslation( data.Data.GetSubTitle );
        m_description.text = GetTranslation( data.Data.GetDescription );

        m_questImage.texture = data.Data.Image;
    }

    private void Activate( Action onComplete )
    {
        // Without this, the completion of an earlier Hide would switch the object off after this
        // fade-in has begun.
        m_hideTween?.Kill();
        m_loadingSpinner.gameObject.SetActive( true );
        m_loadingSpinner.Show();
        // Activated before the fade starts so the tween is visible from alpha 0.
        gameObject.SetActive( true );
        m_button.HideButton( true );

        m_fadeGroup.DOFade( 1f, FADE_TIME )
                   .OnComplete
                   (
                       () =>
                       {
                           onComplete.Invoke();
                       }
                    );
    }

    private string GetTranslation( string stringId )
    {
        // A null or empty id returns empty without any lookup.
        return !string.IsNullOrEmpty( stringId ) ? LocalizationManager.GetTermTranslation( stringId ) : string.Empty;
    }
    #endregion Public Methods
}
