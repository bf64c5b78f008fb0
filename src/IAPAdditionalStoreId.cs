/*
 * Serializable pairing of a product id with the store it belongs to, edited in the inspector
 * through private serialized fields and read through properties.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

[System.Serializable]
public class IAPAdditionalStoreId
{
    public string ProductId { get { return m_productId; } set { m_productId = value; } }
    public IAPAdditionalStoreId.StoresSupported Store { get { return m_store; } set { m_store = value; } }

    [SerializeField]
    string m_productId = String.Empty;

    [SerializeField]
    StoresSupported m_store;

    public enum StoresSupported
    {
        Mac,
        Tizen,
        Moola
    }
}
