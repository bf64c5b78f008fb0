/*
 * Holds a quest's screen data, filled in the inspector through serialized private fields and
 * exposed only through getter-only properties.
 */
using System;
using UnityEngine;

/// <summary>
/// A quest's screen data: term ids of its title, subtitle and loading screen texts, and the
/// loading screen pictures for entering and for leaving with success or failure.
/// </summary>
[Serializable]
public class QuestDataUI
{
    /// <summary>
    /// Each text field starts as an empty string, so a field never set in the inspector reads as an
    /// empty term id rather than null.
    /// </summary>
    [SerializeField]
    private string m_title = string.Empty;

    [SerializeField]
    private string m_subTitle = string.Empty;

    [SerializeField]
    private string m_enterDungeon = string.Empty;

    [SerializeField]
    private string m_exitDungeonSuccess = string.Empty;

    [SerializeField]
    private string m_exitDungeonFail = string.Empty;

    /// <summary>
    /// The textures have no default and are null when left unassigned, which is the case
    /// QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE names a picture for.
    /// </summary>
    [SerializeField]
    private Texture2D m_enterDungeonTex;

    [SerializeField]
    private Texture2D m_exitDungeonSuccessTex;

    [SerializeField]
    private Texture2D m_exitDungeonFailTex;

    /// <summary>
    /// No property has a setter, so these values change only through Unity serialization of the
    /// fields above.
    /// </summary>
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

    public string EnterDungeon
    {
        get
        {
            return m_enterDungeon;
        }
    }

    public string ExitDungeonSuccess
    {
        get
        {
            return m_exitDungeonSuccess;
        }
    }

    public string ExitDungeonFail
    {
        get
        {
            return m_exitDungeonFail;
        }
    }

    public Texture2D EnterDungeonTex
    {
        get
        {
            return m_enterDungeonTex;
        }
    }

    public Texture2D ExitDungeonSuccessTex
    {
        get
        {
            return m_exitDungeonSuccessTex;
        }
    }

    public Texture2D ExitDungeonFailTex
    {
        get
        {
            return m_exitDungeonFailTex;
        }
    }
}
