using System;
using UnityEngine;

/// <summary>
/// Position, scale and rotation kept as plain data, so a transform can be saved in an asset.
/// </summary>
[Serializable]
public class SerializableTransform
{
    [SerializeField]
    private Vector3 m_position;

    [SerializeField]
    private Vector3 m_scale;

    [SerializeField]
    private Quaternion m_rotation;

    public SerializableTransform()
        : this( Vector3.zero, Vector3.one, Quaternion.identity )
    {
    }

    public SerializableTransform( Vector3 position, Vector3 scale, Quaternion rotation )
    {
        m_position = position;
        m_scale = scale;
        m_rotation = rotation;
    }

    public Vector3 Position
    {
        get
        {
            return m_position;
        }
    }

    public Vector3 Scale
    {
        get
        {
            return m_scale;
        }
    }

    public Quaternion Rotation
    {
        get
        {
            return m_rotation;
        }
    }
}
