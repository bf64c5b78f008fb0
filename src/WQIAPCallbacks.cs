/*
 * Reacts to store events by unlocking content, broadcasting state and showing one-button popups.
 * Initialisation success broadcasts IAP_POST_INITIALIZE, which product cards and
 * WQIAPContentUnlocker listen for. Completed purchases are unlocked and then queued, so only one
 * completion popup is on screen at a time; closing it reopens the gate and shows the next queued
 * one. Completion, failure and deferral each end by sending MAP__PROCESS_PURCHASE_END.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

using I2.Loc;
using com.ootii.Messages;

public class WQIAPCallbacks : IAPCallbacks
{
    /// <summary>
    /// Public so listeners elsewhere can register for it. It is sent after the base initialisation
    /// handler has run.
    /// </summary>
    public const string IAP_POST_INITIALIZE = "IAP__POST_INITIALIZE";

    private const string IAP_PURCHASE_FAIL_TITLE = "IAP/PURCHASE_FAIL_TITLE";
    private const string IAP_PURCHASE_FAIL_DESC = "IAP/PURCHASE_FAIL_DESC";
    private const string IAP_PURCHASE_FAIL_BUTTON = "LOADING_SCREEN_CONTINUE";
    private const string IAP_PURCHASE_COMPLETE_TITLE = "IAP/PURCHASE_COMPLETE_TITLE";
    private const string IAP_PURCHASE_COMPLETE_DESC = "IAP/PURCHASE_COMPLETE_DESC";
    private const string IAP_PURCHASE_COMPLETE_BUTTON = "IAP/PURCHASE_COMPLETE_BUTTON";
    private const string IAP_PURCHASE_DEFERRED_TITLE = "IAP/PURCHASE_DEFERRED_TITLE";
    private const string IAP_PURCHASE_DEFERRED_DESC = "IAP/PURCHASE_DEFERRED_DESC";
    private const string IAP_PURCHASE_DEFERRED_BUTTON = "IAP/PURCHASE_DEFERRED_BUTTON";

    /// <summary>
    /// Purchases waiting for their completion popup, in the order they completed.
    /// </summary>
    private Queue<Product> m_productsToDisplay = new Queue<Product>();
    /// <summary>
    /// True when no gated popup is showing. It is cleared when a completion or deferral popup opens
    /// and set again by that popup's button callback.
    /// </summary>
    private bool m_isPopupReady = true;

    public override void OnInitializeSuccess()
    {
        base.OnInitializeSuccess();
        MessageDispatcher.SendMessage(IAP_POST_INITIALIZE);
    }

    public override void OnInitializeFail(InitializationFailureReason error)
    {
        base.OnInitializeFail(error);
    }

    public override void OnPurchaseCompleted(Product product)
    {
        base.OnPurchaseCompleted(product);

        // Content is unlocked before the popup is queued, so the reward does not wait for the
        // player to close earlier popups.
        WQIAPContentUnlocker.UnlockProduct(product);

        m_productsToDisplay.Enqueue(product);
        DisplayNextPopup();

        MessageDispatcher.SendMessage("MAP__PROCESS_PURCHASE_END");
    }

    private void DisplayNextPopup()
    {
        // Example: two purchases complete back to back. The first is dequeued and shown, the flag
        // turns false, and the second waits in the queue until the first popup's button runs the
        // callback that shows it.
        if( m_isPopupReady && m_productsToDisplay.Count > 0 )
        {
            Product product = m_productsToDisplay.Dequeue();

            // The ##PRODUCT placeholder in the translated text is replaced with the store's
            // localized title.
            string popupDesc = LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_DESC).Replace("##PRODUCT", product.metadata.localizedTitle);

            PopupData data = new PopupData(
                LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_TITLE),
                popupDesc,
                LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_BUTTON),
                () =>
                {
                    m_isPopupReady = true;
                    DisplayNextPopup();
                }
            );

            m_isPopupReady = false;
            MessageDispatcher.SendMessage(this, "MAP__SHOW_POPUP_ONE_BUTTON", data, 0.0f);
        }
    }

    public override void OnPurchaseFail(Product item, PurchaseFailureReason r)
    {
        base.OnPurchaseFail(item, r);

        // The failure popup has no callback and leaves the gate flag unchanged.
        PopupData data = new PopupData(
            LocalizationManager.GetTermTranslation(IAP_PURCHASE_FAIL_TITLE),
            LocalizationManager.GetTermTranslation(IAP_PURCHASE_FAIL_DESC),
            LocalizationManager.GetTermTranslation(IAP_PURCHASE_FAIL_BUTTON), null
        );

        MessageDispatcher.SendMessage(this, "MAP__SHOW_POPUP_ONE_BUTTON", data, 0.0f);
        MessageDispatcher.SendMessage("MAP__PROCESS_PURCHASE_END");
    }

    public override void OnDeferred(Product item)
    {
        base.OnDeferred(item);

        string popupDesc = LocalizationManager.GetTermTranslation(IAP_PURCHASE_DEFERRED_DESC).Replace("##PRODUCT", item.metadata.localizedTitle);

        PopupData data = new PopupData(
            LocalizationManager.GetTermTranslation(IAP_PURCHASE_DEFERRED_TITLE),
            popupDesc,
            LocalizationManager.GetTermTranslation(IAP_PURCHASE_DEFERRED_BUTTON), () => { m_isPopupReady = true; DisplayNextPopup(); }
        );

        // The deferral popup also closes the gate, and its button resumes any queued completion
        // popups.
        m_isPopupReady = false;
        MessageDispatcher.SendMessage(this, "MAP__SHOW_POPUP_ONE_BUTTON", data, 0.0f);
        MessageDispatcher.SendMessage("MAP__PROCESS_PURCHASE_END");
    }

    public override void OnRestore(bool success)
    {
        base.OnRestore(success);

        Debug.Log("All purchases restored with " + success);
    }
}
