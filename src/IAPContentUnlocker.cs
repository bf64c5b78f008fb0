/*
 * Contract for granting a purchased product and checking whether it's already stored.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class IAPContentUnlocker : MonoBehaviour
{
    public abstract void UnlockProduct(Product product);
    public abstract bool IsProductSaved(Product product);
}
