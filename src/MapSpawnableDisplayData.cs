/*
 * Base ScriptableObject data for something displayed on the map: a serialized transform and a
 * template mesh object to spawn, both exposed through settable properties.
 */
using UnityEngine;

public class MapSpawnableDisplayData : ScriptableObject
{
    [SerializeField]
    [Tooltip("The transform applied to this point")]
    private SerializableTransform m_transformValues;

    [SerializeField]
    [Tooltip("The mesh that will be spawned")]
    private GameObject m_templateMesh;

    public virtual SerializableTransform TransformValues
    {
        get
        {
            return m_transformValues;
        }
        set
        {
            m_transformValues = value;
        }
    }

    public GameObject TemplateMesh
    {
        get
        {
            return m_templateMesh;
        }
        set
        {
            m_templateMesh = value;
        }
    }
    
    /// <summary>
    /// Reads and writes the Unity asset's own name; being virtual, derived classes may override it.
    /// </summary>
    public virtual string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
}
