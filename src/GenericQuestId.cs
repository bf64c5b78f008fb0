/*
 * Stores one serialized id string and derives title and description keys from it by suffixing.
 */
using System;
using UnityEngine;

[Serializable]
public class GenericQuestId
{
    [SerializeField]
    private string m_id = string.Empty;

    public GenericQuestId() { }
    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string Title
    {
        // Id "Q1" gives "Q1_TITLE".
        get { return m_id + "_TITLE"; }
    }

    public string Description
    {
        get { return m_id + "_DESC"; }
    }
}
