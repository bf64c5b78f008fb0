using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An actor's gameplay attributes: the current value of each, and the limit it may reach; an attribute
/// never set reads 0.
/// </summary>
[System.Serializable]
public class WQGameplayAttributes
{
    public enum AttributeType
    {
        HitPoints
    }

    [SerializeField]
    private Dictionary<AttributeType, float> m_values = new Dictionary<AttributeType, float>();
    [SerializeField]
    private Dictionary<AttributeType, float> m_limits = new Dictionary<AttributeType, float>();

    public float GetValue( AttributeType type )
    {
        float value;
        return m_values.TryGetValue( type, out value ) ? value : 0.0f;
    }

    public float GetValueLimit( AttributeType type )
    {
        float limit;
        return m_limits.TryGetValue( type, out limit ) ? limit : 0.0f;
    }

    /// <summary>
    /// Sets the value, kept between zero and its limit; a value set before any limit becomes the limit.
    /// </summary>
    public void SetValue( AttributeType type, float value )
    {
        if( m_limits.ContainsKey( type ) == false )
        {
            m_limits[ type ] = value;
        }
        m_values[ type ] = System.Math.Max( 0.0f, System.Math.Min( value, m_limits[ type ] ) );
    }
}
