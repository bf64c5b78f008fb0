using UnityEngine;

/// <summary>
/// Keeps the text font's fallback in step with the current language. One instance lives for the
/// whole game; the per-language fallback fonts are not in this repository.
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
