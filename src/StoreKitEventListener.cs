/*
 * Drives Google in-app billing: when billing is supported it queries every product id in
 * defineInAppList, copies the returned prices into those entries, and credits gems after a
 * purchase.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Listens to the billing plug-in: asks for the gem products once billing is supported, fills the
/// Gem tab from their details, and credits a gem purchase that succeeded.
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
	}

	void billingSupportedEvent()
	{
		List<string> skus = new List<string>();
		foreach (DefineInAppList p in Singleton<DBTableManager>.Instance.defineInAppList.Values)
		{
			skus.Add(p.productIdentifiers);
		}
		GoogleIAB.queryInventory(skus.ToArray());
	}

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach (GoogleSkuInfo sku in skus)
		{
			foreach (DefineInAppList p in Singleton<DBTableManager>.Instance.defineInAppList.Values)
			{
				if (p.productIdentifiers != sku.productId) continue;
				// Prices are written in place on the table entries, with priceAmountMicros kept as
				// a string, so the store reads them after UpdateProductList.
				p.price = sku.price;
				p.priceAmountMicros = sku.priceAmountMicros.ToString();
				p.currencyCode = sku.priceCurrencyCode;
			}
		}
		// Set before the refresh so that UpdateProductList already sees it.
		Singleton<DBTableManager>.Instance.haveInAppList = true;
		GetComponent<MainManager>().inAppManager.UpdateProductList();
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		foreach (DefineInAppList p in Singleton<DBTableManager>.Instance.defineInAppList.Values)
		{
			if (p.productIdentifiers == purchase.productId)
			{
				// Credits amount plus bonus for each entry whose id matches.
				Singleton<DataManager>.Instance.gameDataACT.cash += p.amount + p.bonus;
			}
		}
		Singleton<DataManager>.Instance.SaveData();
		GetComponent<MainManager>().UpdateUserWallet(MainManager.WalletType.Gem);
		// Consuming after the credit is saved lets the same product be bought again.
		GoogleIAB.consumeProduct(purchase.productId);
	}
}
