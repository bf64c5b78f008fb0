/*
 * Handles products that unlock without payment. It sends a purchase-start message. For link
 * products it then opens the product's URL, unlocks the product's store id, and shows a one-button
 * completion popup whose button sends the matching end message.
 */
using I2.Loc;
using System;

public static class WQIAPFreePurchases
{
	private const string IAP_PURCHASE_COMPLETE_TITLE = "IAP/PURCHASE_COMPLETE_TITLE";
	private const string IAP_PURCHASE_COMPLETE_DESC = "IAP/PURCHASE_COMPLETE_DESC";
	private const string IAP_PURCHASE_COMPLETE_BUTTON = "IAP/PURCHASE_COMPLETE_BUTTON";

	public static void UnlockFreePurchases(IAPProductUIData product)
	{
		com.ootii.Messages.MessageDispatcher.SendMessage("MAP__PROCESS_PURCHASE_START");
		// Only link products go further; for any other type nothing follows the start message.
		if (product.ProductType == IAPProductUIData.IAPPoductType.Link)
		{
			UnlockLinkProduct(product);
		}
	}

	private static void UnlockLinkProduct(IAPProductUIData product)
	{
		UnityEngine.Debug.Log("Open url: " + product.Link);
		UnityEngine.Application.OpenURL(product.Link);
		WQIAPContentUnlocker.UnlockProduct(product.StoreId);
		DisplayPopup(product);
	}

	public static void DisplayPopup(IAPProductUIData product)
	{
		// The ##PRODUCT placeholder in the translated text is replaced with the product's display
		// name.
		var msg = LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_DESC).Replace("##PRODUCT", product.DisplayName);
		PopupData popData = new PopupData(LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_TITLE), msg, LocalizationManager.GetTermTranslation(IAP_PURCHASE_COMPLETE_BUTTON), delegate
		{
			com.ootii.Messages.MessageDispatcher.SendMessage("MAP__PROCESS_PURCHASE_END");
		});
		com.ootii.Messages.MessageDispatcher.SendMessage(null, "MAP__SHOW_POPUP_ONE_BUTTON", popData);
	}
}
