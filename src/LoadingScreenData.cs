/*
 * Serializable pairing of an image with a localisation id base. The Get properties build term ids
 * by adding suffixes, e.g. base "LS_Generic_0000" gives "LS_Generic_0000_TITLE",
 * "LS_Generic_0000_SUBTITLE" and "LS_Generic_0000_DESCRIPTION". LoadingScreen translates these ids
 * for its default screen.
 */
using UnityEngine;

[System.Serializable]
public class  LoadingScreenData
{
    [SerializeField]
    private Texture2D m_image;

    [SerializeField]
    private string m_locIdBase = string.Empty;

    /// <summary>
    /// Used by the field initialiser in LoadingScreenDataScriptable and for serialization.
    /// </summary>
    public LoadingScreenData()
    {}

    public LoadingScreenData( string locIdBase, Texture2D texture )
    {
        LocIdBase = locIdBase;
        Image = texture;
    }

    public Texture2D Image
    {
        get
        {
            return m_image;
        }
        set
        {
            m_image = value;
        }
    }

    public string LocIdBase
    {
        get
        {
            return m_locIdBase;
        }
        set
        {
            m_locIdBase = value;
        }
    }

    public string GetTitle
    {
        get
        {
            return m_locIdBase + "_TITLE";
        }
    }

    public string GetSubTitle
    {
        get
        {
            return m_locIdBase + "_SUBTITLE";
        }
    }

    public string GetDescription
    {
        get
        {
            return m_locIdBase + "_DESCRIPTION";
        }
    }
}
