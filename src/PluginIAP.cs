/*
 * Drives Google Play in-app billing through the Prime31 GoogleIAB plugin. initialize() attaches
 * product IDs to Profile's shop items, subscribes handlers and starts billing. Once billing is
 * supported, an inventory query fills prices and the currency code and replays owned purchases.
 * Each purchase carries a consumable or non-consumable payload. Consumables are consumed first and
 * granted when the consume succeeds, while other items are granted at once. Grants go through
 * processPurchaseSuccessful and are then reported to FuseSDK, and failures go through
 * processPurchaseFailed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginIAP {
	/// <summary>
	/// Sent as the developer payload and compared in onPurchaseSucceededEvent to decide whether the
	/// product must be consumed before it is granted.
	/// </summary>
	private const string
	sConsumablePayload = "consume";
	
	private const string
	sNonConsumablePayload = "nonconsume";
	
	/// <summary>
	/// Order matters: initializeIAPIDs maps entries 0 to 5 to the coin packs, 6 to double coins, 7
	/// to no-ads and 8 to the pack. The whole array is also the query list for queryInventory.
	/// </summary>
	private static string[]
	sIAPIDs = new string[9]{
		"com.zalrizo.vertigoracing.android.gplay.coins1",
		"com.zalrizo.vertigoracing.android.gplay.coins2",
		"com.zalrizo.vertigoracing.android.gplay.coins3",
		"com.zalrizo.vertigoracing.android.gplay.coins4",
		"com.zalrizo.vertigoracing.android.gplay.coins5",
		"com.zalrizo.vertigoracing.android.gplay.coins6",
		"com.zalrizo.vertigoracing.android.gplay.doublecoins",
		"com.zalrizo.vertigoracing.android.gplay.removeads",
		"com.zalrizo.vertigoracing.android.gplay.starterpack"
	};
	
	private const string
	sPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

	/// <summary>
	/// Currency of the first product in the inventory response. It is null until a response arrives
	/// and is reset by initialize().
	/// </summary>
	private static string
	sCurrencyCode;
	
	/// <summary>
	/// Reports a granted purchase to FuseSDK, with the price taken from the matching shop item, or
	/// 0 when the item is unknown.
	/// </summary>
	private static void sendFusePurchaseVerification(Prime31.GooglePurchase purchase_)
	{
		if(purchase_ == null)
			return;
		
		float price = getPrice(purchase_.productId);
		
		System.DateTime purchasetime = new System.DateTime(purchase_.purchaseTime * 10000, System.DateTimeKind.Utc);

		FuseSDK.RegisterAndroidInAppPurchase(purchase_.purchaseState, purchase_.purchaseToken, purchase_.productId, purchase_.orderId, purchasetime, purchase_.developerPayload, price, null);
	}
	
	private static float getPrice(string product_id_)
	{
		ShopItem item = ShopManager.getItemByIAPID(product_id_);
		if(item == null)
			return 0f;
		
		return item.getPriceNumeric();
	}
	
	private static void initializeIAPIDs()
	{
		KitDebugInfo.d("PluginIAP.initializeIAPIDs");
		
		Profile.mItemCoinPack[0].setIAPID(sIAPIDs[0]);
		Profile.mItemCoinPack[1].setIAPID(sIAPIDs[1]);
		Profile.mItemCoinPack[2].setIAPID(sIAPIDs[2]);
		Profile.mItemCoinPack[3].setIAPID(sIAPIDs[3]);
		Profile.mItemCoinPack[4].setIAPID(sIAPIDs[4]);
		Profile.mItemCoinPack[5].setIAPID(sIAPIDs[5]);
		Profile.mItemDoubleCoins.setIAPID(sIAPIDs[6]);
		Profile.mItemNoAds.setIAPID(sIAPIDs[7]);
		Profile.mItemPack.setIAPID(sIAPIDs[8]);

	}
	
	/// <summary>
	/// Converts micros to units, so 990000 micros becomes 0.99f. Spaces are stripped from the
	/// formatted price, and unknown product IDs are skipped.
	/// </summary>
	private static void setPrice(Prime31.GoogleSkuInfo info_)
	{
		ShopItem item = ShopManager.getItemByIAPID(info_.productId);

		if(item == null)
			return;
		
		float price_numeric = ((float)info_.priceAmountMicros) / 1000000.0f;
		string price_formatted = KitUtil.removeSpaces(info_.price);
		
		item.setPriceNumeric(price_numeric);
		item.setPriceFormatted(price_formatted);
		
		KitDebugInfo.d("PluginIAP.setPrice: id=" + info_.productId + ", price_numeric=" + price_numeric + ", price_formatted=" + price_formatted);
	}
	
	/// <summary>
	/// Shared grant path for new purchases, consumed purchases and restored non-consumables. It
	/// also ends the UI's buy-attempt state started in buyAttempt.
	/// </summary>
	private static void processPurchaseSuccessful(string id_)
	{
		KitDebugInfo.d("PluginIAP.processPurchaseSuccessful: id=" + id_);
		
		ShopItem item = ShopManager.getItemByIAPID(id_);
		
		ShopManager.onBuySuccess(item);

		if(UIManager.pThis != null)
			UIManager.pThis.onBuyAttemptEnd();
	}
	
	private static void processPurchaseFailed(string error_)
	{
		KitDebugInfo.d("PluginIAP.processPurchaseFailed: error=" + error_);
		
		ShopManager.onBuyIAPFailure(error_);
		
		if(UIManager.pThis != null)
			UIManager.pThis.onBuyAttemptEnd();
	}
	
	/// <summary>
	/// An owned consumable is consumed, and the grant happens in onConsumePurchaseSucceededEvent. A
	/// non-consumable is granted again only while its item is still locked, so items that are
	/// already unlocked are not granted twice.
	/// </summary>
	private static void processRestoreProduct(string id_)
	{
		KitDebugInfo.d("PluginIAP.processRestoreProduct: id=" + id_);
		
		ShopItem sitem = ShopManager.getItemByIAPID(id_);
		
		if(sitem == null)
		{
			KitDebugInfo.e("PluginIAP.processRestoreProduct: id not found, cannot restore. id=" + id_);
			return;
		}
		
		if(sitem.isConsumable())
		{
			KitDebugInfo.d("PluginIAP.processRestoreProduct: item " + id_ + " is consumable, consuming...");

			Prime31.GoogleIAB.consumeProduct(id_);
		}
		else
		{
			if(sitem.isLocked())
			{
				KitDebugInfo.d("PluginIAP.processRestoreProduct: item " + id_ + " is not consumable and locked, restoring...");
				processPurchaseSuccessful(id_);
			}
			else
			{
				KitDebugInfo.d("PluginIAP.processRestoreProduct: item " + id_ + " is not consumable but unlocked, ignored");
			}
		}
	}
	
	private static void onBillingSupportedEvent()
	{
		KitDebugInfo.d("PluginIAP.onBillingSupportedEvent");
		
		Prime31.GoogleIAB.queryInventory(sIAPIDs);
	}
	
	private static void onQueryInventorySucceededEvent(List<Prime31.GooglePurchase> list_purchases_, List<Prime31.GoogleSkuInfo> list_info_)
	{
		KitDebugInfo.d("PluginIAP.onQueryInventorySucceededEvent: product info list BEGIN");
		
		foreach(Prime31.GoogleSkuInfo it_ in list_info_)
		{
			KitDebugInfo.d("   productId=" + it_.productId + ", price=" + it_.price + ", priceAmountMicros=" + it_.priceAmountMicros + ", priceCurrencyCode=" + it_.priceCurrencyCode);
			
			setPrice(it_);
			
			// The first product's currency code wins, and later products do not overwrite it.
			if(sCurrencyCode == null)
				sCurrencyCode = it_.priceCurrencyCode;
		}
		
		KitDebugInfo.d("PluginIAP.onQueryInventorySucceededEvent: product info list END");
		
		KitDebugInfo.d("PluginIAP.onQueryInventorySucceededEvent: items already purchased list BEGIN");
		
		foreach(Prime31.GooglePurchase it_ in list_purchases_)
		{
			KitDebugInfo.d("   productId=" + it_.productId + ", purchaseState=" + it_.purchaseState);
			
			processRestoreProduct(it_.productId);
		}
		
		KitDebugInfo.d("PluginIAP.onQueryInventorySucceededEvent: items already purchased list END");
	}
	
	private static void onConsumePurchaseSucceededEvent(Prime31.GooglePurchase purchase_)
	{
		KitDebugInfo.d("PluginIAP.onConsumePurchaseSucceededEvent: id=" + purchase_.productId);
		
		processPurchaseSuccessful(purchase_.productId);
		
		sendFusePurchaseVerification(purchase_);
	}
	
	private static void onConsumePurchaseFailedEvent(string error_)
	{
		KitDebugInfo.d("PluginIAP.onConsumePurchaseFailedEvent: error=" + error_);
		
		processPurchaseFailed(error_);
	}
	
	private static void onPurchaseSucceededEvent(Prime31.GooglePurchase purchase_)
	{
		// Consumables are granted only after the consume succeeds, through
		// onConsumePurchaseSucceededEvent, so the FuseSDK report happens there too.
		if(purchase_.developerPayload == sConsumablePayload)
		{
			KitDebugInfo.d("PluginIAP.onPurchaseSucceededEvent: id=" + purchase_.productId + ", is consumable, consuming...");
			Prime31.GoogleIAB.consumeProduct(purchase_.productId);
		}
		else
		{
			KitDebugInfo.d("PluginIAP.onPurchaseSucceededEvent: id=" + purchase_.productId + ", is not consumable");
			processPurchaseSuccessful(purchase_.productId);
			
			sendFusePurchaseVerification(purchase_);
		}
	}
	
	private static void onPurchaseFailedEvent(string error_, int code_)
	{
		KitDebugInfo.d("PluginIAP.onPurchaseFailedEvent: error=" + error_ + ", code=" + code_);
		// Folds the code into the message, so error "x" with code 7 becomes "x (7)".
		processPurchaseFailed(error_ + " (" + code_ + ")");
	}
	
	public static void initialize()
	{
		KitDebugInfo.d("PluginIAP.initialize");

		// Product IDs are assigned before billing starts so that setPrice and the restore path can
		// find items by IAP ID when the inventory arrives.
		sCurrencyCode = null;

		initializeIAPIDs();

		Prime31.GoogleIABManager.billingSupportedEvent += onBillingSupportedEvent;
		Prime31.GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent += onConsumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent += onConsumePurchaseFailedEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent += onPurchaseFailedEvent;
		
		Prime31.GoogleIAB.init(sPublicKey);
	}
	
	/// <summary>
	/// onBuyAttemptStart here pairs with onBuyAttemptEnd in processPurchaseSuccessful or
	/// processPurchaseFailed.
	/// </summary>
	public static void buyAttempt(ShopItem item_)
	{
		KitDebugInfo.d("PluginIAP.buyAttempt: id=" + item_.getIAPID());

		if(UIManager.pThis != null)
			UIManager.pThis.onBuyAttemptStart();
		
		if(item_.isConsumable())
		{
			Prime31.GoogleIAB.purchaseProduct(item_.getIAPID(), sConsumablePayload);
		}
		else
		{
			Prime31.GoogleIAB.purchaseProduct(item_.getIAPID(), sNonConsumablePayload);
		}
	}
	
	/// <summary>
	/// Null until an inventory query has returned at least one product.
	/// </summary>
	public static string getCurrencyCode()
	{
		return sCurrencyCode;
	}
	
	public static void restorePurchases_iOS()
	{
	}
	
	public static void requestProductData_iOS()
	{
	}
}
