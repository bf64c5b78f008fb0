using System;
using UnityEngine;

/// <summary>
/// A combat met while travelling the map: term ids of its title and of its three loading screen
/// texts.
/// </summary>
[Serializable]
public class TravelEventCombat
{
    [SerializeField]
    private string m_title = string.Empty;

    [SerializeField]
    private string m_enterLoadScreenText = string.Empty;

    [SerializeField]
    private string m_exitSuccessLoadScreenText = string.Empty;

    [SerializeField]
    private string m_exitFailLoadScreenText = string.Empty;

    public string Title
    {
        get
        {
            return m_title;
        }
    }

    public string EnterLoadScreenText
    {
        get
        {
            return m_enterLoadScreenText;
        }
    }

    public string ExitSuccessLoadScreenText
    {
        get
        {
            return m_exitSuccessLoadScreenText;
        }
    }

    public string ExitFailLoadScreenText
    {
        get
        {
            return m_exitFailLoadScreenText;
        }
    }
}
