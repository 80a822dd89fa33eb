using UnityEngine;

/// <summary>
/// Answers the Etcetera alerts of the main menu: "Buy" on a store confirmation pays for the product
/// that InAppManager recorded in DataManager, "Yes" on the back key's exit prompt quits.
/// </summary>
public class EtceteraEventListener : MonoBehaviour
{
	// Indexed by DataManager.purchaseScrollType - 1, in the order InAppManager.PurchaseScroll numbers them.
	static readonly string[] scrollProducts = { "scroll_1101", "scroll_1102", "scroll_1103", "scroll_1201", "scroll_1202", "scroll_1203" };

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled menu from answering alerts.
	/// </summary>
	void OnEnable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}

	void OnDisable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}

	void alertButtonClickedEvent(string clickedButton)
	{
		if (clickedButton == "Buy")
		{
			Purchase();
		}
		else if (clickedButton == "Yes")
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// The product costs its buyPrice in its buyType's currency (1 gold, 2 gems) and gives its amount
	/// of gold, upgrade scrolls or blessed upgrade scrolls.
	/// </summary>
	void Purchase()
	{
		DataManager dm = Singleton<DataManager>.Instance;
		MainManager mainManager = GetComponent<MainManager>();
		// Type 1 gives "gold_" plus purchaseGoldType, e.g. 2 gives "gold_2"; any other type needs
		// purchaseScrollType from 1 to 6.
		string productId = dm.purchaseType == 1 ? "gold_" + dm.purchaseGoldType : scrollProducts[dm.purchaseScrollType - 1];

		DefineProductList product = null;
		// A matching row must exist; with no break, a duplicate identifier uses the last row read.
		foreach (DefineProductList p in Singleton<DBTableManager>.Instance.defineProductList.Values)
		{
			if (p.productIdentifiers == productId) product = p;
		}

		// Any buyType other than 1 is charged in cash, the gem balance.
		if (product.buyType == 1)
		{
			if (dm.gameDataACT.gold < product.buyPrice)
			{
				mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGold, "Alert_Title_Gold", "Alert_Msg_Gold", "YES", "NO");
				// Returning before any change leaves the wallet untouched when funds fall short.
				return;
			}
			dm.gameDataACT.gold -= product.buyPrice;
		}
		else
		{
			if (dm.gameDataACT.cash < product.buyPrice)
			{
				mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGem, "Alert_Title_Gem", "Alert_Msg_Gem", "YES", "NO");
				return;
			}
			dm.gameDataACT.cash -= product.buyPrice;
		}

		if (dm.purchaseType == 1) dm.gameDataACT.gold += product.amount;
		else if (dm.purchaseScrollType <= 3) dm.gameDataACT.upgradeScroll += product.amount;
		else dm.gameDataACT.blessedUpgradeScroll += product.amount;

		dm.SaveData();
		mainManager.UpdateUserWallet(MainManager.WalletType.All);
	}
}
