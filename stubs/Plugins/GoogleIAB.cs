// Stands in for Prime31's Google Play In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
using System;
using System.Collections.Generic;

/// <summary>
/// Google Play billing without a store. Billing is supported; the inventory answers each asked sku that the
/// store console lists (<see cref="listed"/>, set by the host) with its listing; a purchase is never paid, so
/// purchaseProduct only records the request. Only a test's own call to <see cref="testCompletePurchase"/>
/// makes a purchase succeed. Events are raised during the call that causes them.
/// </summary>
public class GoogleIAB
{
	/// <summary>The store console's part: the products listed in the store, with their prices.</summary>
	public static readonly List<GoogleSkuInfo> listed = new List<GoogleSkuInfo>();

	/// <summary>How many purchases were asked for (read by tests).</summary>
	public static int purchaseRequestCount;

	static bool initialized;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>Accepts any key (no key is checked or made) and reports billing as supported.</summary>
	public static void init(string publicKey)
	{
		initialized = true;
		GoogleIABManager.RaiseBillingSupported();
	}

	/// <summary>Reports the purchases owned and not consumed, and the listing of each asked sku that is listed.</summary>
	public static void queryInventory(string[] skus)
	{
		if (!initialized) return;
		List<GoogleSkuInfo> skuInfos = listed.FindAll(l => Array.IndexOf(skus, l.productId) >= 0);
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(owned), skuInfos);
	}

	/// <summary>Records the request; it is never paid.</summary>
	public static void purchaseProduct(string sku)
	{
		purchaseRequestCount++;
	}

	public static void consumeProduct(string sku)
	{
		owned.RemoveAll(p => p.productId == sku);
	}

	/// <summary>
	/// Test hook (nothing in src/ or example/ calls it): completes a paid purchase of <paramref name="sku"/>.
	/// The purchase becomes owned (until consumed) and purchaseSucceededEvent is raised with it.
	/// </summary>
	public static void testCompletePurchase(string sku)
	{
		GooglePurchase purchase = new GooglePurchase { productId = sku };
		owned.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	/// <summary>Host hook: back to the state before init (nothing listed, owned or recorded).</summary>
	internal static void Reset()
	{
		initialized = false;
		purchaseRequestCount = 0;
		listed.Clear();
		owned.Clear();
	}
}

/// <summary>The billing plug-in's events.</summary>
public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	/// <summary>Host hook: a fresh start of the player: no listeners left from the last run, billing as before init.</summary>
	public static void StandInReset()
	{
		billingSupportedEvent = null;
		queryInventorySucceededEvent = null;
		purchaseSucceededEvent = null;
		GoogleIAB.Reset();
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

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		Action<GooglePurchase> handler = purchaseSucceededEvent;
		if (handler != null) handler(purchase);
	}
}

/// <summary>A purchase as Google Play reports it.</summary>
public class GooglePurchase
{
	public string productId { get; internal set; }
}

/// <summary>A product's store listing.</summary>
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string price { get; private set; }
	public long priceAmountMicros { get; private set; }
	public string priceCurrencyCode { get; private set; }

	public GoogleSkuInfo(string productId, string price, long priceAmountMicros, string priceCurrencyCode)
	{
		this.productId = productId;
		this.price = price;
		this.priceAmountMicros = priceAmountMicros;
		this.priceCurrencyCode = priceCurrencyCode;
	}
}
