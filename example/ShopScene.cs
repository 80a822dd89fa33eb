// The shop and the inventory in GameMain: category buttons, item lists and their row prefabs, info panels,
// the buy and upgrade popups, the preview stand and the character's slots, wired as ShopManager and
// InventoryManager look them up; and the item models they load.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The model folder of each Define_Item partType (skins are textures, art).</summary>
	static readonly Dictionary<string, string> ItemFolders = new Dictionary<string, string>
	{
		{ "1", "Weapon/Primary" }, { "2", "Weapon/Secondary" }, { "3", "Weapon/Melee" },
		{ "101", "Defense/Head" }, { "102", "Defense/Face" }, { "103", "Defense/Back" }, { "104", "Defense/Foot" },
		{ "201", "Consume/Bomb" }, { "206", "Consume/Medical" },
	};

	// A blank model for each item of Define_Item, at <folder>/<objName> (SimpleInitialize loads them into RSC).
	static partial void RegisterShop()
	{
		foreach (string row in Resources.Load<TextAsset>("csv/Define_Item").text.Split('\n').Skip(1))
		{
			string[] c = row.Split(',');
			string folder;
			if (ItemFolders.TryGetValue(c[2], out folder)) Engine.RegisterPrefab(folder + "/" + c[7], Obj(c[7]));
		}
	}

	static partial void ShopScene(Transform root)
	{
		Transform manager = root.FindChild("_MainManager");
		MainManager mm = manager.GetComponent<MainManager>();
		ShopManager shop = manager.FindChild("ShopManager").GetComponent<ShopManager>();
		InventoryManager inventory = manager.FindChild("InventoryManager").GetComponent<InventoryManager>();
		Transform menu = root.FindChild("Anchor - Bottom");

		// ---- the shop: weapons and consumables on the stand (shop camera), the rest on the character
		Transform panel = root.FindChild("Panel_Shop");
		shop.mainManager = mm;
		shop.mainCam = mm.mainCam;
		shop.playerCam = mm.playerCam;
		shop.weaponCam = mm.shopCam;
		shop.slotShop = Obj<Animation>("Slot_Shop").transform;
		shop.slotShop.GetComponent<Animation>().AddClip("SlotShop_Rotate", 4, true);
		shop.slotShopObj = Obj<MeshRenderer>("Stand", shop.slotShop);
		shop.slotHead = inventory.slotHead;
		shop.slotFace = inventory.slotFace;
		shop.slotBack = inventory.slotBack;
		shop.slotFoot = inventory.slotFoot;
		shop.characterSkin = inventory.characterSkin;
		Info(panel, shop.infoWeapon, shop.infoDefense, shop.infoSkin, shop.infoConsume);
		shop.itemGrid = ItemList(panel, out shop.itemListView, out shop.itemListLoadIndicator);
		Categories(panel, shop, menu.FindChild("Button_Shop"));

		GameObject shopRow = Row("ShopItem");
		Obj<UIButton>("Button_Buy", shopRow.transform);
		Prices(shopRow.transform);
		Obj<UISprite>("NewItem", shopRow.transform).enabled = false;
		shop.itemObject = Engine.RegisterPrefab("GameMain/ShopItem", shopRow);

		// the buy popup: gold (dual price only) and gems, each button buying by its own name
		ShopManager.PopupBuyItem buy = shop.popupBuyItem;
		Transform popup = buy.obj.transform;
		buy.objTexture = Obj<UITexture>("Texture", popup);
		Prices(popup);
		buy.buyTypeSingle = popup.FindChild("BuyType_Single").gameObject;
		buy.buyType = popup.FindChild("BuyType_Single/Sprite_buyType").GetComponent<UISprite>();
		buy.buyPrice = popup.FindChild("BuyType_Single/Label_buyPrice").GetComponent<UILabel>();
		buy.buyTypeDual = popup.FindChild("BuyType_Dual").gameObject;
		buy.buyPrice1 = popup.FindChild("BuyType_Dual/Label_buyPrice1").GetComponent<UILabel>();
		buy.buyPrice2 = popup.FindChild("BuyType_Dual/Label_buyPrice2").GetComponent<UILabel>();
		Button("Button_BuyType1", buy.buyTypeDual.transform, shop, "Buy", "Button_BuyType1");
		Button("Button_BuyType2", popup, shop, "Buy", "Button_BuyType2");
		Button("Button_Close", popup, mm, "HideObject", buy.obj).gameObject.AddComponent<AndroidKeyButton>();

		// ---- the inventory: owned items, mounted on the character by a tap
		panel = root.FindChild("Panel_Inventory");
		inventory.mainManager = mm;
		inventory.audio = inventory.gameObject.AddComponent<AudioSource>();
		inventory.itemSoundClip.soundMount = Clip("Mount");
		inventory.itemSoundClip.soundUnMount = Clip("UnMount");
		InventoryManager.ItemNameColor colors = inventory.itemNameColor;
		colors.common = Color.white;
		colors.Infrequent = Color.green;
		colors.rare = new Color(0, 0.5f, 1);
		colors.unique = new Color(0.6f, 0.2f, 1);
		colors.legendary = new Color(1, 0.5f, 0);
		Info(panel, inventory.infoWeapon, inventory.infoDefense, inventory.infoSkin, inventory.infoConsume);
		inventory.itemGrid = ItemList(panel, out inventory.itemListView, out inventory.itemListLoadIndicator);
		Categories(panel, inventory, menu.FindChild("Button_Inventory"));

		GameObject inventoryRow = Row("InventoryItem");
		Obj<UILabel>("Label_techLevel", inventoryRow.transform);
		Obj<UILabel>("Label_amount", inventoryRow.transform);
		Obj<UIButton>("Button_Upgrade", inventoryRow.transform);
		Obj<UISprite>("EventItem", inventoryRow.transform).enabled = false;
		inventory.itemObject = Engine.RegisterPrefab("GameMain/InventoryItem", inventoryRow);

		// the upgrade popup (with the upgrade camera on the spinning item), its scrolls and the item's stats
		InventoryManager.PopupUpgrade up = inventory.popupUpgrade;
		popup = Obj("Popup_Upgrade", panel).transform;
		up.obj = new[] { popup.gameObject, mm.upgradeCam };
		up.itemRoot = Obj<Animation>("Slot_Upgrade").transform;
		up.itemRoot.GetComponent<Animation>().AddClip("SlotShop_Rotate", 4, true);
		up.scrollBtn1 = Scroll("Button_SelectUpScroll", popup, inventory, out up.scrollAnim1, out up.scrollAmount1);
		up.scrollBtn2 = Scroll("Button_SelectBUpScroll", popup, inventory, out up.scrollAnim2, out up.scrollAmount2);
		up.scrollDesc = Localized("Label_Desc", popup, "LT_UpScrollDesc");
		up.eventText = Obj<Animation>("Result", popup);
		up.eventText.AddClip("Result", 1.5f);
		up.resultSuccess = Obj<UILabel>("Label_Success", up.eventText.transform);
		up.resultFailed = Obj<UILabel>("Label_Failed", up.eventText.transform);
		up.resultDegrade = Obj<UILabel>("Label_Degrade", up.eventText.transform);
		up.resultSuccess.enabled = up.resultFailed.enabled = up.resultDegrade.enabled = false;
		up.upgradeSound = Clip("Upgrade");
		up.successSound = Clip("UpgradeSuccess");
		up.failedSound = Clip("UpgradeFailed");
		up.degradeSound = Clip("UpgradeDegrade");
		Button("Button_Use", popup, inventory, "UseScroll");
		Button("Button_Close", popup, inventory, "HideUpgradePopup").gameObject.AddComponent<AndroidKeyButton>();

		InventoryManager.PopupWeaponInfo weapon = inventory.popupWeaponInfo;
		weapon.obj = Obj("Info_Weapon", popup);
		weapon.objName = Obj<UILabel>("Label_objName", weapon.obj.transform);
		weapon.damage = Obj<UILabel>("Label_Damage", weapon.obj.transform);
		weapon.range = Obj<UISlider>("Slider_Range", weapon.obj.transform);
		weapon.attackPerSec = Obj<UISlider>("Slider_AttackPerSec", weapon.obj.transform);
		weapon.ammo = Obj<UISlider>("Slider_Ammo", weapon.obj.transform);
		weapon.nextInfo = Obj("Next", weapon.obj.transform);
		weapon.nextDamage = Obj<UILabel>("Label_Damage", weapon.nextInfo.transform);
		InventoryManager.PopupDefenseInfo defense = inventory.popupDefenseInfo;
		defense.obj = Obj("Info_Defense", popup);
		defense.objName = Obj<UILabel>("Label_objName", defense.obj.transform);
		defense.defense = Obj<UILabel>("Label_Defense", defense.obj.transform);
		defense.nextInfo = Obj("Next", defense.obj.transform);
		defense.nextDefense = Obj<UILabel>("Label_Defense", defense.nextInfo.transform);
		for (int i = 0; i < 4; i++) defense.addStat[i] = Obj<UILabel>("Label_AddStat" + (i + 1), defense.obj.transform);
		InventoryManager.PopupConsumeInfo consume = inventory.popupConsumeInfo;
		consume.obj = Obj("Info_Consume", popup);
		consume.objName = Obj<UILabel>("Label_objName", consume.obj.transform);
		consume.refKey = Localized("Label_Key", consume.obj.transform, "");
		consume.refValue = Obj<UILabel>("Label_Value", consume.obj.transform);
		consume.desc = Localized("Label_Desc", consume.obj.transform, "");
		consume.nextInfo = Obj("Next", consume.obj.transform);
		consume.nextRefValue = Obj<UILabel>("Label_Value", consume.nextInfo.transform);
		foreach (GameObject go in up.obj) go.SetActive(false);
	}

	/// <summary>The four info panels of a shop or inventory (one shows at a time).</summary>
	static void Info(Transform parent, dynamic weapon, dynamic defense, dynamic skin, dynamic consume)
	{
		Transform w = Obj("Info_Weapon", parent).transform;
		weapon.obj = w.gameObject;
		weapon.damage = Obj<UILabel>("Label_Damage", w);
		weapon.range = Obj<UISlider>("Slider_Range", w);
		weapon.attackPerSec = Obj<UISlider>("Slider_AttackPerSec", w);
		weapon.ammo = Obj<UISlider>("Slider_Ammo", w);
		weapon.labelAmmo = Obj<UILabel>("Label_Ammo", w);
		Transform d = Obj("Info_Defense", parent).transform;
		defense.obj = d.gameObject;
		defense.defense = Obj<UILabel>("Label_Defense", d);
		Transform s = Obj("Info_Skin", parent).transform;
		skin.obj = s.gameObject;
		skin.health = Obj<UILabel>("Label_Health", s);
		skin.message = Localized("Label_Message", s, "");
		Transform c = Obj("Info_Consume", parent).transform;
		consume.obj = c.gameObject;
		consume.refKey = Localized("Label_Key", c, "");
		consume.refValue = Obj<UILabel>("Label_Value", c);
		consume.desc = Localized("Label_Desc", c, "");
		foreach (Transform t in new[] { w, d, s, c }) t.gameObject.SetActive(false);
	}

	/// <summary>The list (hidden while it loads, behind the indicator): a grid inside a spring-scrolled view.</summary>
	static Transform ItemList(Transform parent, out GameObject view, out GameObject loading)
	{
		view = Obj("ItemList", parent);
		loading = Obj<UISprite>("Loading", parent).gameObject;
		loading.SetActive(false);
		Transform scroll = Obj<SpringPanel>("Scroll View", view.transform).transform;
		UIGrid grid = Obj<UIGrid>("Grid", scroll);
		grid.arrangement = UIGrid.Arrangement.Vertical;
		return grid.transform;
	}

	/// <summary>
	/// The category buttons (each highlights itself and lists its "All") and the sub-category buttons
	/// (each lists its part); the menu button that opens the panel starts on Weapon.
	/// </summary>
	static void Categories(Transform parent, MonoBehaviour manager, Transform open)
	{
		Transform subs = Obj("Sub", parent).transform;
		foreach (string key in new[] { "All", "Primary", "Secondary", "Melee", "Head", "Face", "Back", "Foot", "Bomb", "Medical" })
		{
			UIButton b = Category(key, subs);
			b.onClick.Add(Ev(manager, "OnSelectItemTypeSub", b.transform));
		}
		Transform types = Obj("Category", parent).transform;
		foreach (string key in new[] { "Weapon", "Defense", "Skin", "Consume" })
		{
			UIButton b = Category(key, types);
			b.onClick.Add(Ev(manager, "OnSelectItemType", b.transform));
			b.onClick.Add(Ev(manager, "InitSelectItemType", subs.FindChild("Button_All")));
		}
		open.GetComponent<UIButton>().onClick.Add(Ev(manager, "InitSelectItemType", types.FindChild("Button_Weapon")));
	}

	static UIButton Category(string key, Transform parent)
	{
		UIButton b = Obj<UIButton>("Button_" + key, parent);
		Obj<UISprite>("Background", b.transform).spriteName = "Popup_btn10_bar";
		Obj<UISprite>("Sprite_icon", b.transform).spriteName = "icon_" + key;
		return b;
	}

	/// <summary>A list row: the tap target (named by its item code when listed), its highlight, icon and name.</summary>
	static GameObject Row(string name)
	{
		GameObject row = Obj(name);
		row.AddComponent<UIEventTrigger>();
		Obj<UISprite>("Background", row.transform).spriteName = "Popup_btn3_bar";
		Obj<UITexture>("Texture", row.transform);
		Obj<UILabel>("Label_objName", row.transform);
		return row;
	}

	/// <summary>The single price (currency sprite and amount) and the dual price (gold and gems).</summary>
	static void Prices(Transform parent)
	{
		Transform single = Obj("BuyType_Single", parent).transform;
		Obj<UISprite>("Sprite_buyType", single);
		Obj<UILabel>("Label_buyPrice", single);
		Transform dual = Obj("BuyType_Dual", parent).transform;
		Obj<UILabel>("Label_buyPrice1", dual);
		Obj<UILabel>("Label_buyPrice2", dual);
	}

	/// <summary>A scroll choice of the upgrade popup: selects itself by name, with its glow and its count.</summary>
	static UIButton Scroll(string name, Transform parent, InventoryManager inventory, out Animation glow, out UILabel amount)
	{
		UIButton b = Button(name, parent, inventory, "SelectScroll", name);
		b.gameObject.AddComponent<UISprite>().spriteName = "Background_inapp";
		glow = b.gameObject.AddComponent<Animation>();
		glow.AddClip("Glow", 1, true);
		amount = Obj<UILabel>("Label_Amount", b.transform);
		return b;
	}
}
