using UnityEngine;

/// <summary>
/// One shared component of type T, found in the scene or created on first use, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if( s_instance == null )
            {
                s_instance = FindObjectOfType<T>();
                if( s_instance == null )
                {
                    s_instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
                }
                DontDestroyOnLoad( s_instance.gameObject );
            }
            return s_instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if( s_instance == this )
        {
            s_instance = null;
        }
    }
}
