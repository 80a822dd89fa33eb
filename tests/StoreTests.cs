/*
 * Drives the main-menu store through scripted input and checks the wallet, the labels and the
 * saved game data after each purchase or refusal. Every test first calls Menu to write a wallet
 * and restart onto the main menu. Gold and scroll purchases are settled by answering the plug-in
 * alert. Gem purchases depend on the billing stub: its listed prices fill the gem tab, and
 * testCompletePurchase completes a purchase.
 */
using UnityEngine;
using Xunit;

/// <summary>The in-app store of the main menu, opened by the wallet buttons; purchases are answered on the
/// plug-in alert (gold, scrolls) or by billing (gems).</summary>
public class StoreTests
{
	/// <summary>A saved game with this wallet, started again and taken to the main menu, notice closed.</summary>
	static void Menu(int gold, int gems)
	{
		// Clearing startMode before SaveData saves a game that is past the tutorial, so the
		// restart lands on GameMain, which the last line checks.
		Play.Fresh();
		Play.Do("wait 0.1");
		Play.DM.startMode = false;
		Play.DM.gameDataACT.gold = gold;
		Play.DM.gameDataACT.cash = gems;
		Play.DM.SaveData();
		Play.Restart();
		Play.Do("wait 3.5", "click Popup_Notice/Button_Close");
		Assert.Equal("GameMain", Application.loadedLevelName);
	}

	static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
	static UserGameDataACT Wallet { get { return Play.DM.gameDataACT; } }

	[Fact]
	public void GoldIsPaidInGemsAndRefusedWithTooFew()
	{
		Menu(0, 30);
		Play.Do("click Button_Gold");
		Assert.Equal(6, Host.Find("Popup_InApp/Products").transform.childCount);
		Assert.Equal("3000 Gold", Text("Products/6002/Label_Name"));
		Assert.Equal("28", Text("Products/6002/Label_Price"));

		// The alert asks before anything is spent, so Cancel leaves gold at 0.
		Play.Do("click Products/6001", "answer Cancel");
		Assert.Equal("Do you want to buy Gold?", EtceteraAndroid.lastAlertTitle);
		Assert.Equal(0, (int)Wallet.gold);
		// Product 6001 trades 10 gems for 1000 gold: cash goes from 30 to 20.
		Play.Do("click Products/6001", "answer Buy");
		Assert.Equal(1000, (int)Wallet.gold);
		Assert.Equal(20, (int)Wallet.cash);
		Assert.Equal("1000", Text("Button_Gold/Label_gold"));
		Assert.Equal("20", Text("Button_Cash/Label_cash"));
		// The saved userGameData is checked as well as the live wallet, so the purchase reaches
		// both copies.
		Assert.Equal(1000, Play.DM.gameData.userGameData.gold);

		// 6002 costs 28 gems and only 20 are left, so the wallet is unchanged and the alert panel
		// opens.
		Play.Do("click Products/6002", "answer Buy");
		Assert.Equal(20, (int)Wallet.cash);
		Assert.Equal(1000, (int)Wallet.gold);
		Assert.Equal("Not Enough Gems", Text("Panel_Alert/Label_Title"));
		// Yes takes the player to the store's gem tab.
		Play.Do("click Panel_Alert/Button_Yes");
		Assert.Null(Host.Find("Panel_Alert"));
		// The gem tab's button shows this sprite only when that tab is selected.
		Assert.Equal("Popup_btn10_overay", Host.Find("Popup_InApp/Button_Gem").GetComponent<UISprite>().spriteName);
		Assert.Equal("30 Gems", Text("Products/1/Label_Name"));
	}

	[Fact]
	public void ScrollsArePaidInGoldOrGems()
	{
		Menu(1000, 10);
		// 5101 takes all 1000 gold, and 5201 takes all 10 gems.
		Play.Do("click Button_UpScroll", "click Products/5101", "answer Buy");
		Assert.Equal(2, (int)Wallet.upgradeScroll);
		Assert.Equal(0, (int)Wallet.gold);
		Play.Do("click Products/5201", "answer Buy");
		Assert.Equal(1, (int)Wallet.blessedUpgradeScroll);
		Assert.Equal(0, (int)Wallet.cash);
		Assert.Equal("2", Text("Button_UpScroll/Label_UpScroll"));
		Assert.Equal("1", Text("Button_BUpScroll/Label_BUpScroll"));
		Assert.Equal(1, Play.DM.gameData.userGameData.blessedUpgradeScroll);
	}

	[Fact]
	public void TheGemTabFillsFromTheStoreAndAnUnpaidPurchaseAddsNothing()
	{
		Menu(0, 5);
		Play.Do("click Button_Cash");
		Assert.Equal(5, Host.Find("Popup_InApp/Products").transform.childCount);
		Assert.Equal("$2.99", Text("Products/2/Label_Price"));
		Assert.Equal("10", Text("Products/2/Label_Bonus"));
		// A click only opens billing, and without a completed purchase the gems and the label stay
		// at 5.
		Play.Do("click Products/2");
		Assert.Equal(5, (int)Wallet.cash);
		Assert.Equal("5", Text("Button_Cash/Label_cash"));
	}

	[Fact]
	public void APurchaseThatSucceedsAddsTheAmountAndTheBonus()
	{
		Menu(0, 5);
		Play.Do("click Button_Cash", "click Products/2");
		// 5 gems plus 110 gives 115: the product's amount plus the 10 bonus shown on its label.
		GoogleIAB.testCompletePurchase("gem_2");
		Assert.Equal(115, (int)Wallet.cash);
		Assert.Equal("115", Text("Button_Cash/Label_cash"));
		Assert.Equal(115, Play.DM.gameData.userGameData.cash);
	}

	[Fact]
	public void AFreePriceIsTakenForAHackAndNotBought()
	{
		Menu(0, 5);
		// A zero price in the billing list is refused with an alert, and no purchase request is
		// sent.
		GoogleIAB.listed[0] = new GoogleSkuInfo("gem_1", "$0.00", 0, "USD");
		Play.Do("click Button_Cash", "click Products/1");
		Assert.Equal("경고", EtceteraAndroid.lastAlertTitle);
		Assert.Equal(0, GoogleIAB.purchaseRequestCount);
	}

	[Fact]
	public void TheExitPromptQuitsOnYesOnly()
	{
		Menu(0, 0);
		// No closes the exit prompt and the game keeps running.
		Play.Do("key Escape", "answer No", "wait 0.1");
		Assert.False(Engine.quit);
		Play.Do("key Escape", "answer Yes");
		Assert.Equal("Exit?", EtceteraAndroid.lastAlertTitle);
		Assert.True(Engine.quit);
	}
}
