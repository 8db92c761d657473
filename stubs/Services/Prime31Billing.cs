// Stands in for the billing plugin (Prime31 GoogleIAB): the store answers unpaid. Every purchase ends in
// purchaseFailedEvent, the inventory holds no purchase, a consume finds nothing to consume. Product
// details answer each asked id with one stand-in price so the shop has a price to show. The events
// are plain fields, so a test (and only a test) can answer paid by invoking them itself.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public string orderId;
		public string purchaseToken;
		public string developerPayload;
		public long purchaseTime;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public long priceAmountMicros;
		public string priceCurrencyCode;
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		const int nResultError = 6;

		public static void init(string public_key_)
		{
			ServiceStandIn.log("Billing", "init");
			ServiceStandIn.later(() => { if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent(); });
		}

		public static void queryInventory(string[] skus_)
		{
			ServiceStandIn.log("Billing", "queryInventory: " + skus_.Length + " skus");
			List<GoogleSkuInfo> info = new List<GoogleSkuInfo>();
			foreach (string sku in skus_)
			{
				info.Add(new GoogleSkuInfo { productId = sku, price = "$0.99", priceAmountMicros = 990000, priceCurrencyCode = "USD" });
			}
			ServiceStandIn.later(() => { if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), info); });
		}

		public static void purchaseProduct(string sku_, string developer_payload_)
		{
			ServiceStandIn.log("Billing", "purchaseProduct: " + sku_ + " (unpaid)");
			ServiceStandIn.later(() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("purchase not paid: " + sku_, nResultError); });
		}

		public static void consumeProduct(string sku_)
		{
			ServiceStandIn.log("Billing", "consumeProduct: " + sku_ + " (not owned)");
			ServiceStandIn.later(() => { if (GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent("item not owned: " + sku_); });
		}
	}
}
