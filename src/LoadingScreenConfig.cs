/*
 * Holds a loading screen's text and image: three localisation ids and an optional texture. At
 * construction each id is translated, then passed through ReplazableNames replacements, and the
 * results are cached. RefreshTranslations recomputes the cached text from the stored ids, so it
 * picks up the current language. The properties only read stored values.
 */
using I2.Loc;
using UnityEngine;

public class LoadingScreenConfig
{
    #region Private Fields
    /// <summary>
    /// Null when none is given; LoadingScreen then keeps its default image.
    /// </summary>
    private Texture m_texture;

    private string m_titleId = string.Empty;
    private string m_subTitleId = string.Empty;
    private string m_descriptionId = string.Empty;

    private string m_title = string.Empty;
    private string m_subTitle = string.Empty;
    private string m_description = string.Empty;
    #endregion Private Fields

    #region Constructors
    /// <summary>
    /// Same as the four-argument form with no texture.
    /// </summary>
    public LoadingScreenConfig( string titleId, string subTitleId, string descriptionId )
    {
        Initialise( titleId, subTitleId, descriptionId, null );
    }

    public LoadingScreenConfig( string titleId, string subTitleId, string descriptionId, Texture texture )
    {
        Initialise( titleId, subTitleId, descriptionId, texture );
    }
    #endregion Constructors

    #region Public Properties
    public string TitleId
    {
        get
        {
            return m_titleId;
        }
    }

    public string SubTitleId
    {
        get
        {
            return m_subTitleId;
        }
    }

    public string DescriptionId
    {
        get
        {
            return m_descriptionId;
        }
    }

    public string Title
    {
        get
        {
            return m_title;
        }
    }

    public string SubTitle
    {
        get
        {
            return m_subTitle;
        }
    }

    public string Description
    {
        get
        {
            return m_description;
        }
    }

    public Texture Texture
    {
        get
        {
            return m_texture;
        }
    }
    #endregion Public Properties

    #region Public Methods
    /// <summary>
    /// Rebuilds the three texts from the stored ids using the current language's terms.
    /// </summary>
    public void RefreshTranslations()
    {
        m_title = GetTranslationWithReplacements( m_titleId );
        m_subTitle = GetTranslationWithReplacements( m_subTitleId );
        m_description = GetTranslationWithReplacements( m_descriptionId );
    }
    #endregion Public Methods

    #region Private Methods
    private void Initialise( string titleId, string subTitleId, string descriptionId, Texture texture )
    {
        m_titleId = titleId;
        m_subTitleId = subTitleId;
        m_descriptionId = descriptionId;

        // Translated once here, so a later language change shows only after RefreshTranslations.
        m_title = GetTranslationWithReplacements( titleId );
        m_subTitle = GetTranslationWithReplacements( subTitleId );
        m_description = GetTranslationWithReplacements( descriptionId );

        m_texture = texture;
    }

    private string GetTranslationWithReplacements( string stringId )
    {
        // Replacements run even on an empty translation.
        return Singleton<ReplazableNames>.Instance.DoReplacements( GetTranslation( stringId ) );
    }

    private string GetTranslation( string stringId )
    {
        // A null or empty id skips the lookup and returns empty.
        return !string.IsNullOrEmpty( stringId ) ? LocalizationManager.GetTermTranslation( stringId ) : string.Empty;
    }
    #endregion Private Methods
}
