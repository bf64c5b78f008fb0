/*
 * ScriptableObject asset wrapping one LoadingScreenData, so LoadingScreen can point at a default
 * screen from the inspector.
 */
using UnityEngine;

public class LoadingScreenDataScriptable : ScriptableObject
{
    [SerializeField]
    private LoadingScreenData m_data = new LoadingScreenData();

    public LoadingScreenData Data
    {
        get
        {
            return m_data;
        }
        set
        {
            m_data = value;
        }
    }
}
