using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Base component for in-app purchase callbacks that subclasses override. Every hook is empty
/// except the initialization and purchase failure handlers, which log diagnostics.
/// </summary>
public abstract class IAPCallbacks : MonoBehaviour
{
    public virtual void OnInitializeSuccess()
    {

    }

    public virtual void OnInitializeFail(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");

        // Only these three reasons get a specific message; any other reason ends with just the
        // generic log above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
            default:
                break;
        }
    }

    public virtual void OnPurchaseCompleted(Product product)
    {
    }

    public virtual void OnPurchaseFail(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        // Logs the failure reason as its own line after the product id.
        Debug.Log(r);
    }

    public virtual void OnDeferred(Product item)
    {

    }

    public virtual void OnRestore(bool success)
    {

    }
}
