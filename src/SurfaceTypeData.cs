using UnityEngine;

/// <summary>
/// Asset describing a kind of surface that can cover tiles (fire, ...).
/// </summary>
public class SurfaceTypeData : ScriptableObject
{
    [SerializeField]
    private string m_name;

    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }
}
