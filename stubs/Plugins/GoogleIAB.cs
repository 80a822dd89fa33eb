// Stands in for Prime31's Google Play In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
using System;
using System.Collections.Generic;

/// <summary>
/// Google Play billing without a store. Billing is supported; the inventory answers every asked sku with a
/// fixed price; a purchase is never paid, so purchaseProduct answers with purchaseFailedEvent. Only a test's
/// own call to <see cref="testCompletePurchase(string)"/> makes a purchase succeed. Events are raised
/// during the call that causes them.
/// </summary>
public class GoogleIAB
{
	/// <summary>Response code sent with an unpaid purchase (the user did not pay: "user canceled").</summary>
	public const int UnpaidResponseCode = 1;
	/// <summary>Response code sent when billing is used before init.</summary>
	public const int NotInitializedResponseCode = 3;

	// Price reported for every sku by queryInventory.
	public static string testPrice = "$0.99";
	public static long testPriceAmountMicros = 990000;
	public static string testCurrencyCode = "USD";

	// What the plug-in was given (read by the host and tests).
	public static bool initialized;
	public static string lastPublicKey;
	public static string[] lastQueriedSkus;
	public static string lastPurchaseSku;
	public static string lastPurchasePayload;
	public static int purchaseRequestCount;

	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
	static int orderNumber;

	/// <summary>Accepts any key (no key is checked or made) and reports billing as supported.</summary>
	public static void init(string publicKey)
	{
		lastPublicKey = publicKey;
		initialized = true;
		GoogleIABManager.RaiseBillingSupported();
	}

	/// <summary>Reports the purchases owned and not consumed, and a GoogleSkuInfo for each asked sku.</summary>
	public static void queryInventory(string[] skus)
	{
		lastQueriedSkus = skus;
		if (!initialized)
		{
			GoogleIABManager.RaiseQueryInventoryFailed("Billing service is not initialized: call init first");
			return;
		}

		var skuInfos = new List<GoogleSkuInfo>();
		if (skus != null)
		{
			foreach (string sku in skus)
			{
				skuInfos.Add(new GoogleSkuInfo(sku, sku, sku, testPrice, testPriceAmountMicros, testCurrencyCode, "inapp"));
			}
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(owned), skuInfos);
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, string.Empty);
	}

	/// <summary>Records the request and answers unpaid: purchaseFailedEvent.</summary>
	public static void purchaseProduct(string sku, string developerPayload)
	{
		lastPurchaseSku = sku;
		lastPurchasePayload = developerPayload;
		purchaseRequestCount++;

		if (!initialized)
		{
			GoogleIABManager.RaisePurchaseFailed("Billing service is not initialized: call init first", NotInitializedResponseCode);
			return;
		}
		GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " was not paid", UnpaidResponseCode);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}

	public static void consumeProducts(string[] skus)
	{
		if (skus == null) return;
		foreach (string sku in skus) consumeProduct(sku);
	}

	/// <summary>
	/// Test hook (nothing in src/ or example/ calls it): completes a paid purchase of <paramref name="sku"/>.
	/// The purchase becomes owned (until consumed) and purchaseSucceededEvent is raised with it.
	/// </summary>
	public static GooglePurchase testCompletePurchase(string sku)
	{
		return testCompletePurchase(sku, lastPurchaseSku == sku ? lastPurchasePayload : string.Empty);
	}

	public static GooglePurchase testCompletePurchase(string sku, string developerPayload)
	{
		orderNumber++;
		var purchase = new GooglePurchase(sku, developerPayload, "TEST.ORDER." + orderNumber, "test-token-" + orderNumber);
		owned.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
		return purchase;
	}

	/// <summary>Test hook: back to the state before init (nothing owned, nothing recorded).</summary>
	public static void testReset()
	{
		initialized = false;
		lastPublicKey = null;
		lastQueriedSkus = null;
		lastPurchaseSku = null;
		lastPurchasePayload = null;
		purchaseRequestCount = 0;
		owned.Clear();
	}
}

/// <summary>The billing plug-in's events.</summary>
public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	/// <summary>Error message and Google's response code.</summary>
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	/// <summary>Host hook: a fresh start of the player: no listeners left from the last run, billing as before init.</summary>
	public static void StandInReset()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null; purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
		GoogleIAB.testReset();
	}

	internal static void RaiseBillingSupported()
	{
		Action handler = billingSupportedEvent;
		if (handler != null) handler();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
		if (handler != null) handler(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		Action<string> handler = queryInventoryFailedEvent;
		if (handler != null) handler(error);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		Action<GooglePurchase> handler = purchaseSucceededEvent;
		if (handler != null) handler(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		Action<string, int> handler = purchaseFailedEvent;
		if (handler != null) handler(error, response);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		Action<GooglePurchase> handler = consumePurchaseSucceededEvent;
		if (handler != null) handler(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		Action<string> handler = consumePurchaseFailedEvent;
		if (handler != null) handler(error);
	}
}

/// <summary>A purchase as Google Play reports it.</summary>
public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string packageName { get; private set; }
	public string orderId { get; private set; }
	public string productId { get; private set; }
	public string developerPayload { get; private set; }
	public string type { get; private set; }
	public long purchaseTime { get; private set; }
	public GooglePurchaseState purchaseState { get; private set; }
	public string purchaseToken { get; private set; }
	public string signature { get; private set; }
	public string originalJson { get; private set; }

	internal GooglePurchase(string sku, string payload, string order, string token)
	{
		packageName = "com.studio.example";
		orderId = order;
		productId = sku;
		developerPayload = payload ?? string.Empty;
		type = "inapp";
		purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		purchaseState = GooglePurchaseState.Purchased;
		purchaseToken = token;
		signature = string.Empty;
		originalJson = "{\"orderId\":\"" + orderId + "\",\"packageName\":\"" + packageName + "\",\"productId\":\"" + productId
			+ "\",\"purchaseTime\":" + purchaseTime + ",\"purchaseState\":0,\"developerPayload\":\"" + developerPayload
			+ "\",\"purchaseToken\":\"" + purchaseToken + "\"}";
	}

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseState: {2}, developerPayload: {3}", productId, orderId, purchaseState, developerPayload);
	}
}

/// <summary>A product's store listing.</summary>
public class GoogleSkuInfo
{
	public string title { get; private set; }
	public string price { get; private set; }
	public string type { get; private set; }
	public string description { get; private set; }
	public string productId { get; private set; }
	public string priceCurrencyCode { get; private set; }
	public long priceAmountMicros { get; private set; }

	internal GoogleSkuInfo(string productId, string title, string description, string price, long priceAmountMicros, string priceCurrencyCode, string type)
	{
		this.productId = productId;
		this.title = title;
		this.description = description;
		this.price = price;
		this.priceAmountMicros = priceAmountMicros;
		this.priceCurrencyCode = priceCurrencyCode;
		this.type = type;
	}

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}, priceAmountMicros: {3}, priceCurrencyCode: {4}", productId, title, price, priceAmountMicros, priceCurrencyCode);
	}
}
