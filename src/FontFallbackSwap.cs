using UnityEngine;

/// <summary>
/// The one object, kept across scene loads, that Create makes on its first call and returns after.
/// It does nothing else: the per-language fallback fonts are not in this repository.
/// </summary>
public class FontFallbackSwap : MonoBehaviour
{
    private static FontFallbackSwap s_instance;

    public static FontFallbackSwap Create()
    {
        if( s_instance == null )
        {
            s_instance = new GameObject( "FontFallbackSwap" ).AddComponent<FontFallbackSwap>();
            DontDestroyOnLoad( s_instance.gameObject );
        }
        return s_instance;
    }
}
