/*
 * Drives the main menu's shop and inventory with Play.Do click and wait commands, then reads the
 * result by hierarchy path: the row names under a panel's grid, label texts, sprite names, and the
 * ownership, mount and currency values held by the DataManager. Each test begins with
 * MenuTests.Menu, and many pass it a lambda that sets gold, gems, scrolls, ownership or levels on
 * the DataManager. Purchases, mounts and upgrades are checked right away and again after
 * Play.Restart and a 3.5 s wait, which reuse the same save file, so the second check shows the
 * change was saved. Upgrade results are made repeatable by seeding UnityEngine.Random just before
 * a scroll is used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop and the inventory of the main menu, through the example's buttons and rows.</summary>
public class ShopTests
{
	/// <summary>
	/// The tests assert null on paths that should not exist, so every absent row part or popup is
	/// checked through this lookup.
	/// </summary>
	static GameObject Find(string path) { return Host.Find(path); }
	/// <summary>
	/// Throws if the object is missing or has no UILabel, which fails the test at that point rather
	/// than comparing against a null text.
	/// </summary>
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static string Sprite(string path) { return Find(path).GetComponent<UISprite>().spriteName; }
	/// <summary>
	/// Read through Play.DM on each access, so after Play.Restart it reflects the reloaded save and
	/// not the object from before.
	/// </summary>
	static UserInventory Inv { get { return Play.DM.gameData.userInventory; } }
	static UserMountInfo Mount { get { return Play.DM.gameData.userMountInfo; } }
	/// <summary>
	/// Looked up with FindObjectOfType on every access, so it returns whichever InventoryManager is
	/// in the scene now, including after a restart.
	/// </summary>
	static InventoryManager IM { get { return Object.FindObjectOfType<InventoryManager>(); } }

	/// <summary>The names of the rows listed in that panel.</summary>
	static string[] Rows(string panel)
	{
		// Rows are the children of this fixed grid path under the panel, so the test sees them in
		// the order the grid holds them.
		Transform grid = Find(panel + "/ItemList/Scroll View/Grid").transform;
		// Returns an empty array if the grid has no children.
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name).ToArray();
	}

	/// <summary>
	/// The 0.2 s waits give the game time between opening the panel, switching category and the
	/// test reading rows.
	/// </summary>
	static void Shop(string category) { Play.Do("click Button_Shop", "wait 0.2", "click Button_" + category, "wait 0.2"); }
	static void Inventory(string category) { Play.Do("click Button_Inventory", "wait 0.2", "click Button_" + category, "wait 0.2"); }

	[Fact]
	public void EachCategoryListsItsItemsWithBuyControlsOnlyForWhatIsNotOwned()
	{
		MenuTests.Menu();
		Play.Do("click Button_Shop", "wait 0.2");
		// The shop opens on its first category and lists 17 rows there.
		Assert.Equal(17, Rows("Panel_Shop").Length);
		Assert.Equal("NP5", Text("10010301/Label_objName"));
		Assert.Equal("1500", Text("10010301/BuyType_Dual/Label_buyPrice1"));
		// A row with two prices shows the Dual block only, never the Single one.
		Assert.Null(Find("10010301/BuyType_Single"));
		Assert.Equal("buyType_2", Sprite("10010403/BuyType_Single/Sprite_buyType"));
		// 10020101 shows neither a buy button nor a price, which the test name ties to it being
		// owned.
		Assert.Null(Find("10020101/Button_Buy"));
		Assert.Null(Find("10020101/BuyType_Dual"));
		// Only 10010602 carries the enabled NewItem mark of the two rows checked.
		Assert.True(Find("10010602/NewItem").GetComponent<UISprite>().enabled);
		Assert.False(Find("10010301/NewItem").GetComponent<UISprite>().enabled);
		Assert.NotNull(Find("Shop Camera"));

		Play.Do("click Button_Secondary", "wait 0.2");
		Assert.Equal(new[] { "10020101", "10020102", "10020103" }, Rows("Panel_Shop"));
		Play.Do("click Button_Defense", "wait 0.2");
		Assert.Equal(new[] { "21010001", "21020001", "21030001", "21040001" }, Rows("Panel_Shop"));
		Assert.NotNull(Find("Player Camera"));
		Play.Do("click Button_Consume", "wait 0.2");
		Assert.Equal(new[] { "42010001", "42060001" }, Rows("Panel_Shop"));
		Assert.Equal("300", Text("42010001/BuyType_Single/Label_buyPrice"));
		Assert.NotNull(Find("42010001/Button_Buy"));
	}

	[Fact]
	public void SelectingARowShowsItsInfoAndPreviewsIt()
	{
		MenuTests.Menu();
		Shop("Weapon");
		Play.Do("click 10010301");
		Assert.Equal("Popup_btn3_overay", Sprite("10010301/Background"));
		Assert.Equal("30", Text("Panel_Shop/Info_Weapon/Label_Damage"));
		// Slider values are compared to 3 decimal places.
		Assert.Equal(0.5f, Find("Panel_Shop/Info_Weapon/Slider_Range").GetComponent<UISlider>().value, 3);
		Assert.Equal(0.6f, Find("Panel_Shop/Info_Weapon/Slider_AttackPerSec").GetComponent<UISlider>().value, 3);
		Assert.Equal(0.15f, Find("Panel_Shop/Info_Weapon/Slider_Ammo").GetComponent<UISlider>().value, 3);
		Assert.NotNull(Find("Slot_Shop/NP5(Clone)"));
		// While a weapon is previewed on Slot_Shop, the stand's renderer is hidden.
		Assert.False(Find("Slot_Shop/Stand").GetComponent<MeshRenderer>().enabled);
		Play.Do("click 10030702");
		// Bat shows no ammo slider, and selecting it replaces the NP5 preview.
		Assert.Null(Find("Panel_Shop/Info_Weapon/Slider_Ammo"));
		Assert.NotNull(Find("Slot_Shop/Bat(Clone)"));
		Assert.Null(Find("Slot_Shop/NP5(Clone)"));

		Play.Do("click Button_Defense", "wait 0.2", "click 21010001");
		Assert.Equal("20", Text("Panel_Shop/Info_Defense/Label_Defense"));
		Assert.NotNull(Find("Slot_Head/Helmet(Clone)"));
		// A second tap on the selected defense row takes its preview off Slot_Head.
		Play.Do("click 21010001");
		Assert.Null(Find("Slot_Head/Helmet(Clone)"));

		Play.Do("click Button_Skin", "wait 0.2", "click 30000002");
		Assert.Equal("120", Text("Panel_Shop/Info_Skin/Label_Health"));
		Assert.Equal("Police", IM.characterSkin.mainTexture.name);
		Play.Do("click Button_Consume", "wait 0.2", "click 42060001");
		Assert.Equal("Heal HP", Text("Panel_Shop/Info_Consume/Label_Key"));
		Assert.Equal("50", Text("Panel_Shop/Info_Consume/Label_Value"));
		Assert.NotNull(Find("Slot_Shop/PainKiller(Clone)"));
		// Selecting a consumable row removes the skin info panel left from the previous category.
		Assert.Null(Find("Panel_Shop/Info_Skin"));
	}

	[Fact]
	public void ClosingTheShopPutsThePreviewAwayAndShowsWhatIsMounted()
	{
		// The helmet 21010001 is owned and mounted before the shop opens, so closing must bring it
		// back.
		MenuTests.Menu(dm => { dm.gameData.userInventory.head[0].isHave = true; dm.gameData.userMountInfo.head = 21010001; });
		Shop("Weapon");
		// Leaves previews on several slots and a changed skin, then a second tap on 21010001 takes
		// the helmet preview off again.
		Play.Do("click 10010301", "click Button_Defense", "wait 0.2", "click 21020001", "click Button_Skin", "wait 0.2", "click 30000002",
			"click Button_Defense", "wait 0.2", "click 21010001");
		Play.Do("click Panel_Shop/Anchor - Top/Button_Back");
		Assert.Null(Find("Panel_Shop"));
		Assert.NotNull(Find("Main Camera"));
		// Only the Stand is left under Slot_Shop, with its renderer visible again.
		Assert.Equal(1, Find("Slot_Shop").transform.childCount);
		Assert.True(Find("Slot_Shop/Stand").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(0, Find("Slot_Face").transform.childCount);
		// The mounted helmet is back as the single child of Slot_Head, and the skin returns to
		// Soldier.
		Assert.Equal(1, Find("Slot_Head").transform.childCount);
		Assert.NotNull(Find("Slot_Head/Helmet(Clone)"));
		Assert.Equal("Soldier", IM.characterSkin.mainTexture.name);
	}

	[Fact]
	public void EquipmentIsBoughtWithGoldAtAHundredTimesThePriceOrWithGems()
	{
		// Gold 2000 and gems 100 cover both purchases below.
		MenuTests.Menu(dm => { dm.gameDataACT.gold = 2000; dm.gameDataACT.cash = 100; });
		Shop("Weapon");
		Play.Do("click 10010301/Button_Buy");
		Assert.Equal("1500", Text("Popup_BuyItem/BuyType_Dual/Label_buyPrice1"));
		// The gold price 1500 is a hundred times the gem price 15.
		Assert.Equal("15", Text("Popup_BuyItem/BuyType_Dual/Label_buyPrice2"));
		Play.Do("click Button_BuyType1");
		// Paying in gold: 2000 − 1500 = 500, shown at once on the gold button.
		Assert.Equal(500, (int)Play.DM.gameDataACT.gold);
		Assert.Equal("500", Text("Button_Gold/Label_gold"));
		Assert.True(Inv.primary.subMachinegun[0].isHave);
		Assert.Null(Find("Popup_BuyItem"));
		// Once owned, the row loses its buy button and price block.
		Assert.Null(Find("10010301/Button_Buy"));
		Assert.Null(Find("10010301/BuyType_Dual"));

		Play.Do("click 10010403/Button_Buy");
		// 10010403 has a single gem price of 80 and no gold option.
		Assert.Equal("80", Text("Popup_BuyItem/BuyType_Single/Label_buyPrice"));
		Assert.Null(Find("Popup_BuyItem/BuyType_Dual/Button_BuyType1"));
		Play.Do("click Button_BuyType2");
		// 100 − 80 = 20 gems left.
		Assert.Equal(20, (int)Play.DM.gameDataACT.cash);
		Assert.Equal("20", Text("Button_Cash/Label_cash"));
		Assert.True(Inv.primary.rifle[2].isHave);

		// Restart reuses the save file; the 3.5 s wait lets the game start before the values are
		// read again.
		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal(500, (int)Play.DM.gameDataACT.gold);
		Assert.True(Inv.primary.subMachinegun[0].isHave && Inv.primary.rifle[2].isHave);
		Shop("Weapon");
		Assert.Null(Find("10010403/Button_Buy"));
	}

	[Fact]
	public void ASinglePriceGoldItemCostsItsShownPriceInGold()
	{
		MenuTests.Menu(dm => { dm.gameDataACT.gold = 100; dm.gameDataACT.cash = 100; });
		// Changes the loaded table entry so this defense item has buy type 1 for this run only.
		DBTableManager.Instance.defineItem[21030001].buyType = 1;
		Shop("Defense");
		Play.Do("click 21030001/Button_Buy");
		Assert.Equal("buyType_1", Sprite("Popup_BuyItem/BuyType_Single/Sprite_buyType"));
		// Buy type 1 shows the buyType_1 sprite and a price of 12.
		Assert.Equal("12", Text("Popup_BuyItem/BuyType_Single/Label_buyPrice"));
		Play.Do("click Button_BuyType2");
		// Paid in gold at the shown price: 100 − 12 = 88, with gems untouched.
		Assert.Equal(88, (int)Play.DM.gameDataACT.gold);
		Assert.Equal(100, (int)Play.DM.gameDataACT.cash);
		Assert.True(Inv.back[0].isHave);
	}

	[Fact]
	public void TooLittleMoneyBuysNothingAndTheAlertLeadsToTheStore()
	{
		// Neither 4499 gold nor 44 gems is enough for 10010601.
		MenuTests.Menu(dm => { dm.gameDataACT.gold = 4499; dm.gameDataACT.cash = 44; });
		Shop("Weapon");
		Play.Do("click 10010601/Button_Buy", "click Button_BuyType1");
		// The gold attempt raises the gold alert; after closing it the gem attempt raises the gem
		// alert.
		Assert.Equal("Alert_Title_Gold", Find("Panel_Alert/Label_Title").GetComponent<UILocalize>().key);
		Play.Do("click Panel_Alert/Button_Close", "click Button_BuyType2");
		Assert.Equal("Alert_Msg_Gem", Find("Panel_Alert/Label_Message").GetComponent<UILocalize>().key);
		Assert.Equal(4499, (int)Play.DM.gameDataACT.gold);
		Assert.Equal(44, (int)Play.DM.gameDataACT.cash);
		Assert.False(Inv.primary.special[0].isHave);
		// Nothing is spent or granted, and the buy popup stays open under the alert.
		Assert.NotNull(Find("Popup_BuyItem"));
		// Accepting the alert closes it and opens the in-app store with its Gem tab highlighted.
		Play.Do("click Panel_Alert/Button_Yes");
		Assert.Null(Find("Panel_Alert"));
		Assert.Equal("Popup_btn10_overay", Sprite("Popup_InApp/Button_Gem"));
	}

	[Fact]
	public void AConsumableIsBoughtOneMoreEachTimeInItsOwnCurrency()
	{
		// 1000 gold covers two grenades at 300 each.
		MenuTests.Menu(dm => dm.gameDataACT.gold = 1000);
		Shop("Consume");
		// The popup stays open after a consumable purchase, so the same button can be pressed
		// again.
		Play.Do("click 42010001/Button_Buy", "click Button_BuyType2", "click Button_BuyType2");
		// 1000 − 2 × 300 = 400.
		Assert.Equal(400, (int)Play.DM.gameDataACT.gold);
		Assert.Equal("400", Text("Button_Gold/Label_gold"));
		// Each purchase adds one to the amount, giving 2.
		Assert.Equal(2, (int)Inv.bomb[0].amount);
		Assert.True(Inv.bomb[0].isHave);
		Assert.NotNull(Find("Popup_BuyItem"));
		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal(2, (int)Inv.bomb[0].amount);
	}

	[Fact]
	public void AConsumableCostsThePriceOfItsLevel()
	{
		// The grenade at level 2 is priced from its level.
		MenuTests.Menu(dm => { dm.gameDataACT.gold = 1000; dm.gameData.userInventory.bomb[0].level = 2; });
		Shop("Consume");
		// Level 2 shows 360, while the painkiller at its default level stays 200.
		Assert.Equal("360", Text("42010001/BuyType_Single/Label_buyPrice"));
		Assert.Equal("200", Text("42060001/BuyType_Single/Label_buyPrice"));
		Play.Do("click 42010001/Button_Buy", "click Button_BuyType2");
		// 1000 − 360 = 640.
		Assert.Equal(640, (int)Play.DM.gameDataACT.gold);
	}

	[Fact]
	public void TheInventoryListsOwnedItemsAndATapMountsThenUnmounts()
	{
		MenuTests.Menu(dm => { dm.gameData.userInventory.head[0].isHave = true; dm.gameData.userInventory.bomb[0].isHave = true; dm.gameData.userInventory.bomb[0].amount = 3; });
		Inventory("Weapon");
		// The Weapon tab lists only what is owned, and the mounted 10020101 row is shown
		// highlighted.
		Assert.Equal(new[] { "10020101", "10030701" }, Rows("Panel_Inventory"));
		Assert.Equal("Popup_btn3_overay", Sprite("10020101/Background"));
		Play.Do("click Button_Defense", "wait 0.2");
		Assert.Equal(new[] { "21010001", "21010002" }, Rows("Panel_Inventory"));
		// 21010002 carries the event mark and has no upgrade button.
		Assert.True(Find("21010002/EventItem").GetComponent<UISprite>().enabled);
		Assert.Null(Find("21010002/Button_Upgrade"));

		Play.Do("click 21010001");
		// Tapping an unmounted owned item mounts it in the head slot, highlights its row and shows
		// the helmet.
		Assert.Equal(21010001, Mount.head);
		Assert.Equal("Popup_btn3_overay", Sprite("21010001/Background"));
		Assert.Equal("20", Text("Panel_Inventory/Info_Defense/Label_Defense"));
		Assert.NotNull(Find("Slot_Head/Helmet(Clone)"));
		Play.Do("click 21010001/Button_Upgrade");
		// The upgrade popup lists one added stat for this helmet and leaves the second label
		// empty.
		Assert.Equal("+5% Defense", Text("Popup_Upgrade/Info_Defense/Label_AddStat1"));
		Assert.Equal("", Text("Popup_Upgrade/Info_Defense/Label_AddStat2"));
		// After closing the popup, another tap unmounts the helmet: the head slot is 0, the row
		// returns to the plain bar sprite and Slot_Head is empty.
		Play.Do("click Popup_Upgrade/Button_Close", "click 21010001", "wait 0.1");
		Assert.Equal(0, Mount.head);
		Assert.Equal("Popup_btn3_bar", Sprite("21010001/Background"));
		Assert.Equal(0, Find("Slot_Head").transform.childCount);

		Play.Do("click Button_Consume", "wait 0.2", "click 42010001");
		// The consumable row shows the amount set in the menu lambda, 3.
		Assert.Equal("x 3", Text("42010001/Label_amount"));
		// Mounting a consumable fills the first consume slot and sets its texture on the HUD mount
		// area.
		Assert.Equal(42010001, Mount.consume[0]);
		Assert.NotNull(Find("Mount/Texture_Bomb").GetComponent<UITexture>().mainTexture);
		Play.Restart();
		Play.Do("wait 3.5");
		// The mount survives a restart.
		Assert.Equal(42010001, Mount.consume[0]);
		Inventory("Consume");
		// After the restart the item is mounted again, and two taps end with the consume slot
		// cleared and its texture removed.
		Play.Do("click 42010001", "click 42010001");
		Assert.Equal(0, Mount.consume[0]);
		Assert.Null(Find("Mount/Texture_Bomb").GetComponent<UITexture>().mainTexture);

		// A second tap on a weapon only hides its info: it stays mounted.
		Play.Do("click Button_Weapon", "wait 0.2", "click 10020101", "click 10020101");
		// Unlike a defense or consumable item, the weapon stays in the secondary slot.
		Assert.Equal(10020101, Mount.secondary);
		Assert.Null(Find("Panel_Inventory/Info_Weapon"));
	}

	[Fact]
	public void EachPartAndWeaponClassHasItsOwnSlot()
	{
		// One item per weapon class, part and consume slot, in the order the tabs are visited
		// below.
		int[] codes = { 10010201, 10010301, 10010401, 10010501, 10010601, 10020102, 10030702, 21010001, 21020001, 21030001, 21040001, 42010001, 42060001 };
		MenuTests.Menu(dm =>
		{
			UserInventory inv = dm.gameData.userInventory;
			InvenWeapon[] weapons = { inv.primary.shotgun[0], inv.primary.subMachinegun[0], inv.primary.rifle[0], inv.primary.machinegun[0], inv.primary.special[0], inv.secondary[1], inv.melee[1] };
			// The seven weapons get levels 1 to 7 (i + 1).
			for (int i = 0; i < weapons.Length; i++) { weapons[i].isHave = true; weapons[i].level = (byte)(i + 1); }
			InvenDefense[] defense = { inv.head[0], inv.face[0], inv.back[0], inv.foot[0] };
			// The four defense parts get levels 7 to 10 (i + 7).
			for (int i = 0; i < defense.Length; i++) { defense[i].isHave = true; defense[i].level = (byte)(i + 7); }
			inv.bomb[0].isHave = inv.medical[0].isHave = true;
			inv.bomb[0].level = 2;
			inv.medical[0].level = 3;
		});
		// Expected labels line up with codes: indices 0–6 weapons, 7–10 defense, 11 and 12 the
		// grenade and painkiller.
		int[] levels = { 1, 2, 3, 4, 5, 6, 7, 7, 8, 9, 10, 2, 3 };
		Inventory("Weapon");
		for (int i = 0; i < codes.Length; i++)
		{
			// Indices 7 and 11 are where the list moves from one tab to the next.
			if (i == 7) Play.Do("click Button_Defense", "wait 0.2");
			if (i == 11) Play.Do("click Button_Consume", "wait 0.2");
			Assert.Equal("+" + levels[i], Text(codes[i] + "/Label_techLevel"));
			// Each tap mounts the row just checked, so by the end every slot holds the item from
			// this list.
			Play.Do("click " + codes[i]);
		}
		UserMountInfo m = Mount;
		// All five primary classes go to the same primary slot, so only the last one tapped,
		// 10010601, stays mounted.
		Assert.Equal(new[] { 10010601, 10020102, 10030702, 21010001, 21020001, 21030001, 21040001, 42010001, 42060001 },
			new[] { m.primary, m.secondary, m.melee, m.head, m.face, m.back, m.foot, m.consume[0], m.consume[1] });
		Assert.NotNull(Find("Slot_Foot_L/CombatBoots(Clone)"));
		// The boots are placed on both feet, the right copy cloned from the left.
		Assert.NotNull(Find("Slot_Foot_R/CombatBoots(Clone)(Clone)"));
		// The painkiller at level 3 shows a value of 65, where the shop listed 50 for the one it
		// showed.
		Assert.Equal("65", Text("Panel_Inventory/Info_Consume/Label_Value"));
	}

	[Fact]
	public void TheLevelColoursFollowTheBands()
	{
		// One level per colour band, from common to legendary.
		byte[] levels = { 2, 3, 5, 7, 9 };
		MenuTests.Menu(dm => { for (int i = 0; i < levels.Length; i++) { dm.gameData.userInventory.melee[i].isHave = true; dm.gameData.userInventory.melee[i].level = levels[i]; } });
		InventoryManager.ItemNameColor c = IM.itemNameColor;
		Color[] bands = { c.common, c.Infrequent, c.rare, c.unique, c.legendary };
		// Guards against the bands sharing a colour, which would let the colour checks pass for
		// the wrong band.
		Assert.Equal(5, bands.Distinct().Count());
		Inventory("Weapon");
		for (int i = 0; i < levels.Length; i++)
		{
			// Builds the codes 10030701 to 10030705 by appending i + 1, which only works while i +
			// 1 is a single digit.
			Assert.Equal(bands[i], Find("1003070" + (i + 1) + "/Label_techLevel").GetComponent<UILabel>().color);
			Assert.Equal(bands[i], Find("1003070" + (i + 1) + "/Label_objName").GetComponent<UILabel>().color);
		}
	}

	/// <summary>The upgrade popup of NP5 at that level, opened from the inventory.</summary>
	static void UpgradeNP5(byte level, int scrolls, int blessed)
	{
		// Sets NP5's level and both scroll counts on the DataManager before the inventory opens.
		MenuTests.Menu(dm =>
		{
			dm.gameData.userInventory.primary.subMachinegun[0].isHave = true;
			dm.gameData.userInventory.primary.subMachinegun[0].level = level;
			dm.gameDataACT.upgradeScroll = scrolls;
			dm.gameDataACT.blessedUpgradeScroll = blessed;
		});
		Inventory("Weapon");
		Play.Do("click 10010301/Button_Upgrade");
	}

	[Fact]
	public void AScrollIsSpentAtOnceAndTheSpinRaisesTheLevel()
	{
		// Level 5 with 2 normal and 1 blessed scroll.
		UpgradeNP5(5, 2, 1);
		Assert.NotNull(Find("Upgrade Camera"));
		Assert.Equal("+5  NP5", Text("Popup_Upgrade/Info_Weapon/Label_objName"));
		Assert.Equal("45", Text("Popup_Upgrade/Info_Weapon/Label_Damage"));
		// At +5 the damage is 45, and the next level would give 48.
		Assert.Equal("48", Text("Popup_Upgrade/Info_Weapon/Next/Label_Damage"));
		Assert.Equal("x 2", Text("Button_SelectUpScroll/Label_Amount"));
		Assert.Equal("x 1", Text("Button_SelectBUpScroll/Label_Amount"));
		Assert.Equal("SlotShop_Rotate", Find("Slot_Upgrade").GetComponent<Animation>().playingClip);
		Assert.NotNull(Find("Slot_Upgrade/NP5(Clone)"));

		// A fixed seed makes the spin's outcome the same on every run; with seed 1 the test
		// expects a success.
		Random.InitState(1);
		Play.Do("click Button_Use");
		// The scroll is spent as soon as Use is pressed, before the spin ends: 2 − 1 = 1.
		Assert.Equal(1, (int)Play.DM.gameDataACT.upgradeScroll);
		Assert.Equal("1", Text("Button_UpScroll/Label_UpScroll"));
		Assert.Equal("x 1", Text("Button_SelectUpScroll/Label_Amount"));
		Play.Do("click Popup_Upgrade/Button_Close");
		// Close is ignored while the spin runs.
		Assert.NotNull(Find("Popup_Upgrade"));
		Play.Do("wait 5");
		// After the 5 s spin the level goes from 5 to 6, and the list label and its colour follow
		// at once.
		Assert.Equal(6, (int)Inv.primary.subMachinegun[0].level);
		Assert.True(Find("Popup_Upgrade/Result/Label_Success").GetComponent<UILabel>().enabled);
		Assert.Equal("+6", Text("10010301/Label_techLevel"));
		Assert.Equal(IM.itemNameColor.rare, Find("10010301/Label_techLevel").GetComponent<UILabel>().color);
		Assert.Equal("+6  NP5", Text("Popup_Upgrade/Info_Weapon/Label_objName"));

		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal(6, (int)Inv.primary.subMachinegun[0].level);
		Assert.Equal(1, (int)Play.DM.gameDataACT.upgradeScroll);
	}

	[Fact]
	public void AFailedNormalScrollMayLowerTheLevelAndABlessedOneNever()
	{
		UpgradeNP5(5, 1, 1);
		// With seed 2 the normal scroll fails and drops the level from 5 to 4.
		Random.InitState(2);
		Play.Do("click Button_Use", "wait 5");
		Assert.Equal(4, (int)Inv.primary.subMachinegun[0].level);
		Assert.True(Find("Popup_Upgrade/Result/Label_Degrade").GetComponent<UILabel>().enabled);
		Assert.Equal("+4", Text("10010301/Label_techLevel"));

		// Even a blessed row that gives a downgrade chance leaves the level as it is.
		DBTableManager.Instance.refScroll[2].dw5 = 100;
		// Selecting the blessed scroll switches the description key to the blessed one.
		Play.Do("click Button_SelectBUpScroll");
		Assert.Equal("LT_BUpScrollDesc", Find("Popup_Upgrade/Label_Desc").GetComponent<UILocalize>().key);
		Random.InitState(2);
		Play.Do("click Button_Use", "wait 5");
		// The blessed scroll is spent, yet the level stays at 4 and the Failed label shows instead
		// of Degrade.
		Assert.Equal(0, (int)Play.DM.gameDataACT.blessedUpgradeScroll);
		Assert.Equal(4, (int)Inv.primary.subMachinegun[0].level);
		Assert.True(Find("Popup_Upgrade/Result/Label_Failed").GetComponent<UILabel>().enabled);
		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal(4, (int)Inv.primary.subMachinegun[0].level);
		// Both scroll counts are 0 after the restart, so both spends were saved.
		Assert.Equal(0, (int)Play.DM.gameDataACT.upgradeScroll + Play.DM.gameDataACT.blessedUpgradeScroll);
	}

	[Fact]
	public void WithoutAScrollTheAlertShowsAndThePopupCloses()
	{
		// Level 0 and no scrolls of either kind.
		UpgradeNP5(0, 0, 0);
		Play.Do("click Button_Use");
		// Without a scroll, Use opens the scroll alert, closes the upgrade popup and leaves the
		// level unchanged.
		Assert.Equal("Alert_Title_Scroll", Find("Panel_Alert/Label_Title").GetComponent<UILocalize>().key);
		Assert.Null(Find("Popup_Upgrade"));
		Assert.Equal(0, (int)Inv.primary.subMachinegun[0].level);
	}

	[Fact]
	public void LevelTenIsTheTop()
	{
		UpgradeNP5(10, 1, 0);
		// At level 10 there is no Next column.
		Assert.Null(Find("Popup_Upgrade/Info_Weapon/Next"));
		Play.Do("click Button_Use", "wait 5");
		// Use at the top level spends nothing and the level stays at 10.
		Assert.Equal(1, (int)Play.DM.gameDataACT.upgradeScroll);
		Assert.Equal(10, (int)Inv.primary.subMachinegun[0].level);
	}
}
