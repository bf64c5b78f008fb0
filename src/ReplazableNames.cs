/*
 * Replaces each name placeholder in a text with its name, working through the serialized list in
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Name placeholders (for example "##HERO") and the names that replace them in translated text.
/// </summary>
public class ReplazableNames : Singleton<ReplazableNames>
{
    [Serializable]
    public class ReplazableName
    {
        public string m_placeholder = string.Empty;
        public string m_name = string.Empty;
    }

    [SerializeField]
    private List<ReplazableName> m_names = new List<ReplazableName>();

    public string DoReplacements( string text )
    {
        // Null or empty text is returned as it is.
        if( string.IsNullOrEmpty( text ) )
        {
            return text;
        }

        foreach( ReplazableName name in m_names )
        {
            // Entries with an empty placeholder are skipped, because String.Replace throws on an
            // empty old value.
            if( !string.IsNullOrEmpty( name.m_placeholder ) )
            {
                // Works on the running result, so a name holding a later placeholder is replaced
                // again. For example, "##HERO" to "##KING" followed by "##KING" to "the king"
                // turns "##HERO" into "the king".
                text = text.Replace( name.m_placeholder, name.m_name );
            }
        }
        return text;
    }
}
