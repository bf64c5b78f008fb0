/*
 * ScriptableObject asset holding one serialized integer, exposed for reading and writing as
 * NumScreens.
 */
using UnityEngine;
public class LoadingScreenCount : ScriptableObject
{
    [SerializeField]
    private int m_numScreens;

    public int NumScreens
    {
        get
        {
            return m_numScreens;
        }
        set
        {
            m_numScreens = value;
        }
    }
}
