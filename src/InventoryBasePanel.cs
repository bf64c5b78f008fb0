using UnityEngine;

/// <summary>
/// A panel of the menus that opens over the screen and closes again; derived panels find their
/// parts in CreateListeners, once, when the panel wakes.
/// </summary>
public class InventoryBasePanel : MonoBehaviour
{
    protected virtual void Awake()
    {
        CreateListeners();
    }

    protected virtual void CreateListeners()
    {
    }

    public virtual void OpenPanel()
    {
        gameObject.SetActive( true );
    }

    public virtual void ClosePanel()
    {
        gameObject.SetActive( false );
    }
}
