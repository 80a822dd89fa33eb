/*
 * Runs a shop screen. Category and subcategory buttons choose a list, and UpdateItemList fills a
 * grid with rows built from the DBTableManager shop lists. Each row is named by its item code, and
 * its clicks pass the row's Transform to OnSelectItem or OnBuyItem, which parse that name back to
 * look up defineItem. Selecting a row refreshes a stat panel and a 3D preview through the
 * previewItem fields: a stand model for weapons and consumables, or character slots and the skin
 * material for defense items and skins. OnBuyItem fills a confirmation popup and stores buyIdx and
 * buyIdxTransform; Buy then reads them to charge gold or cash, mark the item owned in DataManager
 * and save. One shared StringBuilder builds resource paths and sprite names and is emptied after
 * each use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ShopManager : MonoBehaviour
{
	/// <summary>
	/// Weapon stat panel widgets. UpdateItemInfo writes damage as text and range, attackPerSec and
	/// ammo as slider values. ChangeItemInformation hides ammo and labelAmmo when the selected
	/// weapon is melee.
	/// </summary>
	[System.Serializable]
	public class InfoWeapon
	{
		public GameObject	obj;
		public UILabel		damage;
		public UISlider		range;
		public UISlider		attackPerSec;
		public UISlider		ammo;
		public UILabel		labelAmmo;
	}	
	/// <summary>
	/// Defense stat panel widgets. UpdateItemInfo writes the refDefense defense value of the
	/// selected item into defense.
	/// </summary>
	[System.Serializable]
	public class InfoDefense
	{
		public GameObject	obj;
		public UILabel		defense;
		public UILabel[]	addStats;
	}
	/// <summary>
	/// Skin panel widgets. health shows the refSkin health value, and message is localized with the
	/// item's objName as its key.
	/// </summary>
	[System.Serializable]
	public class InfoSkin
	{
		public GameObject	obj;
		public UILabel		health;
		public UILocalize	message;
	}
	/// <summary>
	/// Consumable panel widgets. refKey is set to the Damage or HealHP key by part. refValue shows
	/// a value that depends on the owned level, and desc is localized from objName.
	/// </summary>
	[System.Serializable]
	public class InfoConsume
	{
		public GameObject	obj;
		public UILocalize	refKey;
		public UILabel		refValue;
		public UILocalize	desc;
	}
	/// <summary>
	/// Purchase confirmation popup. After OnBuyItem, exactly one of buyTypeSingle and buyTypeDual
	/// is active: the dual group shows two prices, and the single group shows a currency sprite and
	/// one price.
	/// </summary>
	[System.Serializable]
	public class PopupBuyItem
	{
		public GameObject	obj;
		public UITexture	objTexture;
		public GameObject	buyTypeSingle;
		public UISprite		buyType;
		public UILabel		buyPrice;
		public GameObject	buyTypeDual;
		public UILabel		buyPrice1;
		public UILabel		buyPrice2;
	}

	/// <summary>
	/// Divisors that scale RefWeapon stats into slider values in UpdateItemInfo. For example, a
	/// distance of 50 gives a range slider of 50 / 100 = 0.5, and an attackPerSec of 5 gives 5 / 20
	/// = 0.25.
	/// </summary>
	const float RANGE = 100.0f;
	const float ATTACKPERSEC = 20.0f;
	const float AMMO = 200.0f;
	
	//preview var
	int previewItemShop = 0;
	/// <summary>
	/// Item codes previewed on the character per part, where 0 means empty. UpdateMountPreview
	/// removes the part's model when its code is 0 but leaves the skin texture unchanged for a skin
	/// code of 0. DisablePreview resets all of these codes to 0.
	/// </summary>
	int previewItemHead = 0;
	int previewItemFace = 0;
	int previewItemBack = 0;
	int previewItemFoot = 0;
	int previewItemSkin = 0;

	/// <summary>
	/// Picks which one of mainCam, weaponCam and playerCam ChangeCameraView leaves active. The
	/// Weapon and Consume categories use WeaponShop, and Defense and Skin use Player.
	/// </summary>
	enum CameraMode
	{
		Main = 0,
		WeaponShop = 1,
		Player = 2
	}

	CameraMode cameraMode = CameraMode.Main;

	/// <summary>
	/// Code of the selected row, with 0 meaning none. OnSelectItem compares against it to toggle a
	/// selection, and ChangeItemInformation reads it to look up the weapon shown in the panel.
	/// </summary>
	int	curSelectIdx = 0;
	
	/// <summary>
	/// Row Transform whose background was last switched to the highlighted sprite. OnSelectItem
	/// restores its plain sprite before highlighting another row.
	/// </summary>
	public Transform curSelectItem;
	public InfoWeapon infoWeapon;
	public InfoDefense infoDefense;
	public InfoSkin infoSkin;
	public InfoConsume infoConsume;
	
	/// <summary>
	/// Rows are cloned from itemObject and parented under itemGrid. The grid's parent must carry
	/// the SpringPanel that UpdateItemList aims back at the origin.
	/// </summary>
	public Transform itemGrid;
	public GameObject itemObject;
	/// <summary>
	/// Every row created by UpdateItemList is kept here, so the next call can destroy them all
	/// before building the new list.
	/// </summary>
	List<GameObject> itemList = new List<GameObject>();

	/// <summary>
	/// Currently highlighted category and subcategory buttons. UpdateItemList reads both names, so
	/// both must be set before a list is built.
	/// </summary>
	public Transform curSelectItemType;
	public Transform curSelectItemTypeSub;
	
	/// <summary>
	/// Material whose mainTexture UpdateMountPreview swaps to show a skin, and DisablePreview swaps
	/// back to the mounted skin.
	/// </summary>
	public Material characterSkin;

	// slot setting
	public Transform[]	slotFoot = new Transform[2];
	/// <summary>
	/// slotShop is the parent of the stand preview and must carry an Animation. slotShopPreviewObj
	/// holds the spawned model, and the slotShopObj renderer is hidden while a model is shown.
	/// </summary>
	public Transform	slotShop;
	public MeshRenderer	slotShopObj;
	public GameObject	slotShopPreviewObj;
	/// <summary>
	/// Each part slot keeps at most one child model. UpdateMountPreview destroys child 0 before
	/// adding a new one.
	/// </summary>
	public Transform	slotHead;
	public Transform 	slotFace;
	public Transform 	slotBack;

	/// <summary>
	/// ChangeCameraView turns all three off and then enables the one that matches the mode.
	/// </summary>
	public GameObject mainCam;
	public GameObject playerCam;
	public GameObject weaponCam;

	/// <summary>
	/// UpdateItemList hides the list view and shows the load indicator while rows are rebuilt, then
	/// reverses this after a short wait.
	/// </summary>
	public GameObject	itemListView;
	public GameObject	itemListLoadIndicator;

	public PopupBuyItem popupBuyItem;
	/// <summary>
	/// Item code and row stored by OnBuyItem. Buy reads both, so Buy is only meaningful after
	/// OnBuyItem has run for a row.
	/// </summary>
	int	buyIdx;
	Transform buyIdxTransform;

	//item type texture buyPop
	StringBuilder sb = new StringBuilder();

	// manager
	public MainManager mainManager;

	#region Shop
	/// <summary>
	/// 아이템 목록에서 선택 시 구매 확인창 표시
	/// </summary>
	/// <param name="button"></param>
	public void OnBuyItem(Transform button)
	{
		// The row is selected first, so the preview and the info panel match the item being
		// bought; a row already selected stays so, as a second OnSelectItem would deselect it.
		if (curSelectIdx != int.Parse(button.name))
		{
			OnSelectItem(button);
		}

		// button is the row Transform that UpdateItemList attached to the buy delegate, not the
		// buy button itself, so its name is the item code.
		var code = int.Parse(button.name);
		buyIdx = code;
		buyIdxTransform = button;

		var define = Singleton<DBTableManager>.Instance.defineItem[code];
		
		// The icon path is chosen by item type and part, then objName is appended. For example, a
		// primary weapon with objName X loads icon/Weapon/Primary/icon_X from Resources.
		if (define.itemType == (byte)EItemType.Weapon)
		{
			if (define.partType == (byte)EPrimaryMelee.Primary)
			{
				sb.Append("icon/Weapon/Primary/icon_");
			}
			else if (define.partType == (byte)EPrimaryMelee.Secondary)
			{
				sb.Append("icon/Weapon/Secondary/icon_");
			}
			else if (define.partType == (byte)EPrimaryMelee.Melee)
			{
				sb.Append("icon/Weapon/Melee/icon_");
			}
		}
		else if (define.itemType == (byte)EItemType.Defense)
		{
			if (define.partType == (byte)EDefensePart.Head)
			{
				sb.Append("icon/Defense/Head/icon_");
			}
			else if (define.partType == (byte)EDefensePart.Face)
			{
				sb.Append("icon/Defense/Face/icon_");
			}
			else if (define.partType == (byte)EDefensePart.Back)
			{
				sb.Append("icon/Defense/Back/icon_");
			}
			else if (define.partType == (byte)EDefensePart.Foot)
			{
				sb.Append("icon/Defense/Foot/icon_");
			}
		}
		else if (define.itemType == (byte)EItemType.CharacterSkin)
		{
			sb.Append("icon/Skin/icon_");
		}
		else if (define.itemType == (byte)EItemType.Consume)
		{
			if (define.partType == (byte)EConsumePart.Bomb)
			{
				sb.Append("icon/Consume/Bomb/icon_");
			}
			else if (define.partType == (byte)EConsumePart.Medical)
			{
				sb.Append("icon/Consume/Medical/icon_");
			}
		}
		sb.Append(define.objName);
		Texture icon = Resources.Load<Texture>(sb.ToString());
		popupBuyItem.objTexture.mainTexture = icon;
		// Emptying the shared builder here is required, because the sprite name below and every
		// other path builder start from an empty sb.
		sb.Length = 0;

		// A buyType of 3 fills both popup prices. The gold label shows 100 times the GetPrice
		// value and the gem label shows the price itself, so a price of 15 shows 1500 and 15.
		if (define.buyType == 3)
		{
			int price2 = GetPrice(buyIdx);
			int price1 = price2 * 100;
			
			popupBuyItem.buyPrice1.text = price1.ToString();
			popupBuyItem.buyPrice2.text = price2.ToString();

			popupBuyItem.buyTypeSingle.SetActive(false);
			popupBuyItem.buyTypeDual.SetActive(true);
		}
		else
		{
			// For a single price, the currency sprite is named buyType_ followed by the number: a
			// buyType of 2 selects buyType_2.
			int price = GetPrice(code);
			sb.Append("buyType_");
			sb.Append(define.buyType.ToString());
			popupBuyItem.buyType.spriteName = sb.ToString();
			sb.Length = 0;
			popupBuyItem.buyPrice.text = price.ToString();

			popupBuyItem.buyTypeSingle.SetActive(true);
			popupBuyItem.buyTypeDual.SetActive(false);
		}

		popupBuyItem.obj.SetActive(true);
	}
	
	/// <summary>
	/// 실제 구매 처리
	/// </summary>
	/// <param name="type"></param>
	public void Buy(string type)
	{
		// Uses the item stored by the last OnBuyItem. The type argument is the name of the pressed
		// popup button.
		DefineItem define = Singleton<DBTableManager>.Instance.defineItem[buyIdx];
		
		// For consumables, type is not read. A buyType of 1 charges gold and a buyType of 2
		// charges cash, both at the level-dependent GetPrice value. Any other buyType charges
		// nothing, but the data is still saved below. The popup and the row's buy controls stay
		// visible, so the same consumable can be bought again.
		if (define.itemType == (byte)EItemType.Consume)
		{
			int price = GetPrice(buyIdx);

			if (define.buyType == 1)
			{
				// Gold is deducted only when the balance covers the full price. Otherwise an alert
				// opens and nothing is granted.
				if (Singleton<DataManager>.Instance.gameDataACT.gold >= price)
				{
					Singleton<DataManager>.Instance.gameDataACT.gold -= price;
					SetInvenItemHave(buyIdx);
					mainManager.UpdateUserWallet(MainManager.WalletType.Gold);
				}
				else
				{
					mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGold, "Alert_Title_Gold", "Alert_Msg_Gold", "YES", "NO");
				}
			}
			else if (define.buyType == 2)
			{
				if (Singleton<DataManager>.Instance.gameDataACT.cash >= price)
				{
					Singleton<DataManager>.Instance.gameDataACT.cash -= price;
					SetInvenItemHave(buyIdx);
					mainManager.UpdateUserWallet(MainManager.WalletType.Gem);
				}
				else
				{
					mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGem, "Alert_Title_Gem", "Alert_Msg_Gem", "YES", "NO");
				}
			}
		}
		else
		{
			// For non-consumables, the pressed button's name picks the currency. Any name other
			// than the two below returns at once, before SaveData runs.
			int btnType = 0;

			if (type == "Button_BuyType1")
			{
				btnType = 1;
			}
			else if (type == "Button_BuyType2")
			{
				btnType = 2;
			}

			if (btnType == 0)
			{
				return;
			}
			// A single-price item is charged in its own currency, whichever button was pressed.
			if (define.buyType == 1 || define.buyType == 2)
			{
				btnType = define.buyType;
			}

			int price = GetPrice(buyIdx);
			// The gold option of a dual-price item costs 100 times the table price, while the gem
			// option below charges the table price itself. With a table price of 20, gold costs
			// 2000 and gems cost 20. A single-price gold item costs its table price, as shown.
			int price1 = define.buyType == 3 ? price * 100 : price;

			// Gold is charged at price1, which is 100 times the table price for dual items and the
			// table price for single gold items.
			if (btnType == 1)
			{
				if (Singleton<DataManager>.Instance.gameDataACT.gold >= price1)
				{
					Singleton<DataManager>.Instance.gameDataACT.gold -= price1;
					SetInvenItemHave(buyIdx);

					// After a purchase succeeds, the popup closes and the row's buy button and
					// both price groups are hidden. This matches how UpdateItemList draws an owned
					// item, without rebuilding the list.
					popupBuyItem.obj.SetActive(false);
					buyIdxTransform.FindChild("Button_Buy").gameObject.SetActive(false);
					buyIdxTransform.FindChild("BuyType_Single").gameObject.SetActive(false);
					buyIdxTransform.FindChild("BuyType_Dual").gameObject.SetActive(false);

					mainManager.UpdateUserWallet(MainManager.WalletType.Gold);
				}
				else
				{
					mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGold, "Alert_Title_Gold", "Alert_Msg_Gold", "YES", "NO");
				}
			}
			else if (btnType == 2)
			{
				// Cash is charged at the plain GetPrice value for both single gem items and the
				// gem option of dual items.
				if (Singleton<DataManager>.Instance.gameDataACT.cash >= price)
				{
					Singleton<DataManager>.Instance.gameDataACT.cash -= price;
					SetInvenItemHave(buyIdx);

					popupBuyItem.obj.SetActive(false);
					buyIdxTransform.FindChild("Button_Buy").gameObject.SetActive(false);
					buyIdxTransform.FindChild("BuyType_Single").gameObject.SetActive(false);
					buyIdxTransform.FindChild("BuyType_Dual").gameObject.SetActive(false);

					mainManager.UpdateUserWallet(MainManager.WalletType.Gem);
				}
				else
				{
					mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughGem, "Alert_Title_Gem", "Alert_Msg_Gem", "YES", "NO");
				}
			}
		}
		// Saves after both successful and refused purchases; only the unknown-button return above
		// skips it.
		Singleton<DataManager>.Instance.SaveData();
	}
	
	/// <summary>
	/// 장비 아이템 가격 및 소모품 보유 레벨에 따른 가격 반환
	/// </summary>
	/// <param name="itemcode"></param>
	/// <returns></returns>
	int GetPrice(int itemcode)
	{
		// Starts from defineItem.buyPrice and returns it unless the part is a consumable kind.
		var define = Singleton<DBTableManager>.Instance.defineItem[itemcode];
		int price = 0;
		
		price = (int)define.buyPrice;
		
		// The consumable branches are chosen by partType alone. When it equals the Bomb or Medical
		// value, the table price is replaced by the refConsume price for the owned level.
		if (define.partType == (byte)EConsumePart.Bomb)
		{
			// slotNum is 1-based, so an item with slotNum 3 reads bomb[2].
			int tech = Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum - 1].level;
			int buyPrice = 0;
			// Level 0 uses refConsume.buyPrice, and level n uses price[n - 1]. At level 2 the
			// price comes from price[1], so the price array needs at least as many entries as the
			// highest level.
			if (tech == 0)
			{
				buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[itemcode].buyPrice;
			}
			else
			{
				buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[itemcode].price[tech - 1];
			}
			price = buyPrice;
		}
		else if (define.partType == (byte)EConsumePart.Medical)
		{
			int tech = Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum - 1].level;
			int buyPrice = 0;
			if (tech == 0)
			{
				buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[itemcode].buyPrice;
			}
			else
			{
				buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[itemcode].price[tech - 1];
			}
			price = buyPrice;
		}

		return price;
	}
	
	/// <summary>
	/// 아이템 구매 처리 - 인벤 업데이트 함수
	/// </summary>
	/// <param name="itemcode"></param>
	void SetInvenItemHave(int itemcode)
	{
		// Finds the inventory entry by itemType, partType and, for primary weapons, weaponClass 2
		// to 6. Each entry is indexed by slotNum - 1. A combination with no branch changes
		// nothing.
		var define = Singleton<DBTableManager>.Instance.defineItem[itemcode];
		
		if (define.itemType == (byte)EItemType.Weapon)
		{
			if (define.partType == (byte)EPrimaryMelee.Primary)
			{
				// Primary weapons are split into five arrays by weaponClass. GetItemLevel and
				// UpdateItemList use the same class-to-array mapping.
				if (define.weaponClass == 2)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun[define.slotNum - 1].isHave = true;
				}
				else if (define.weaponClass == 3)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun[define.slotNum - 1].isHave = true;
				}
				else if (define.weaponClass == 4)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle[define.slotNum - 1].isHave = true;
				}
				else if (define.weaponClass == 5)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun[define.slotNum - 1].isHave = true;
				}
				else if (define.weaponClass == 6)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.primary.special[define.slotNum - 1].isHave = true;
				}
			}
			else if (define.partType == (byte)EPrimaryMelee.Secondary)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.secondary[define.slotNum - 1].isHave = true;
			}
			else if (define.partType == (byte)EPrimaryMelee.Melee)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.melee[define.slotNum - 1].isHave = true;
			}
		}
		else if (define.itemType == (byte)EItemType.Defense)
		{
			if (define.partType == (byte)EDefensePart.Head)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.head[define.slotNum - 1].isHave = true;
			}
			else if (define.partType == (byte)EDefensePart.Face)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.face[define.slotNum - 1].isHave = true;
			}
			else if (define.partType == (byte)EDefensePart.Back)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.back[define.slotNum - 1].isHave = true;
			}
			else if (define.partType == (byte)EDefensePart.Foot)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.foot[define.slotNum - 1].isHave = true;
			}
		}
		else if (define.itemType == (byte)EItemType.CharacterSkin)
		{
			// Equipment and skins are only flagged as owned, so buying one again changes nothing
			// here.
			Singleton<DataManager>.Instance.gameData.userInventory.skin[define.slotNum - 1].isHave = true;
		}
		else if (define.itemType == (byte)EItemType.Consume)
		{
			// Consumables are flagged as owned on the first purchase, and their count grows by one
			// on every purchase.
			if (define.partType == (byte)EConsumePart.Bomb)
			{
				if (!Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum - 1].isHave)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum - 1].isHave = true;
				}
				// amount is a byte, so this test always passes and a purchase at 255 wraps the
				// count to 0.
				if (Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum - 1].amount <= 255)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.bomb[define.slotNum - 1].amount++;
				}
			}
			else if (define.partType == (byte)EConsumePart.Medical)
			{
				if (!Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum - 1].isHave)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum - 1].isHave = true;
				}
				if (Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum - 1].amount <= 255)
				{
					Singleton<DataManager>.Instance.gameData.userInventory.medical[define.slotNum - 1].amount++;
				}
			}
		}
	}

	/// <summary>
	/// 카테고리 버튼에 선택 표시 default
	/// </summary>
	/// <param name="button"></param>
	public void InitSelectItemType(Transform button)
	{
		// The coroutine is started by name, so StopCoroutine("InitStartPanel") could cancel it.
		StartCoroutine("InitStartPanel", button);
	}

	/// <summary>
	/// Waits one frame and then sends OnClick to the button's GameObject. The default category is
	/// then selected through the same handlers a real click would reach.
	/// </summary>
	IEnumerator InitStartPanel(Transform button)
	{
		yield return null;
		button.GetComponent<UIButton>().SendMessage("OnClick");
	}

	/// <summary>
	/// 카테고리 버튼에 선택 표시, 카메라 뷰 변경, UpdateItemList 호출
	/// </summary>
	/// <param name="button"></param>
	public void OnSelectItemType(Transform button)
	{
		// Returns the previously highlighted category button to its plain background and
		// unhighlighted icon before the new button is highlighted.
		if (curSelectItemType != null)
		{
			curSelectItemType.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_bar";
			// Category buttons carry a seven-character prefix before the category name.
			// Substring(7) strips it: a button named Button_Weapon gives Weapon, and so the icon
			// sprite icon_Weapon, with _H appended while highlighted.
			curSelectItemType.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + curSelectItemType.name.Substring(7);
		}
		
		button.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_overay";
		button.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + button.name.Substring(7) + "_H";
		curSelectItemType = button;

		// Only the camera changes here; the list is rebuilt when a subcategory is chosen through
		// OnSelectItemTypeSub. A category name not listed leaves every camera as it was.
		if (button.name.Substring(7) == "Weapon")
		{
			ChangeCameraView(CameraMode.WeaponShop);
		}
		else if (button.name.Substring(7) == "Defense")
		{
			ChangeCameraView(CameraMode.Player);
		}
		else if (button.name.Substring(7) == "Skin")
		{
			ChangeCameraView(CameraMode.Player);
		}
		else if (button.name.Substring(7) == "Consume")
		{
			ChangeCameraView(CameraMode.WeaponShop);
		}
	}

	/// <summary>
	/// 서브 카테고리 버튼 선택 표시, UpdateItemList 호출
	/// </summary>
	/// <param name="button"></param>
	public void OnSelectItemTypeSub(Transform button)
	{
		// Uses the same highlight swap and seven-character name prefix as the category buttons.
		if (curSelectItemTypeSub != null)
		{
			curSelectItemTypeSub.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_bar";
			curSelectItemTypeSub.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + curSelectItemTypeSub.name.Substring(7);
		}

		button.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_overay";
		button.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + button.name.Substring(7) + "_H";
		curSelectItemTypeSub = button;
		
		// Starting the rebuild by name runs it as a coroutine, which lets it wait before showing
		// the list.
		StartCoroutine("UpdateItemList");
	}
	
	/// <summary>
	/// 선택된 카테고리에 따른 아이템 목록 출력
	/// </summary>
	IEnumerator UpdateItemList()
	{
		// Both selections must already exist, since their names decide which shop lists are shown.
		string selectItemType = curSelectItemType.name.Substring(7);
		string selectItemTypeSub = curSelectItemTypeSub.name.Substring(7);

		itemListView.SetActive(false);
		itemListLoadIndicator.SetActive(true);

		// Destroys the previous rows and clears the list, so repeated rebuilds do not pile up rows
		// under the grid.
		for (int i = 0; i < itemList.Count; ++i)
		{
			Destroy(itemList[i]);
		}
		itemList.Clear();
		
		// Each category runs the list of its chosen subcategory. All runs every list of the
		// category in order; for example, Weapon with All adds primary, then secondary, then melee
		// rows. Skin offers only All.
		if (selectItemType == "Weapon")
		{
			if (selectItemTypeSub == "Primary" || selectItemTypeSub == "All")
			{
				// Each entry in the shop list is an item code that must exist in defineItem.
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopPrimary.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopPrimary[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Weapon/Primary/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;

					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					byte weaponClass = defineItem.weaponClass;
					// Every primary shop item needs a weaponClass from 2 to 6, because the chosen
					// array is indexed below.
					InvenWeapon[] weapons = null;
					if (weaponClass == 2)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun;
					}
					else if (weaponClass == 3)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun;
					}
					else if (weaponClass == 4)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle;
					}
					else if (weaponClass == 5)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun;
					}
					else if (weaponClass == 6)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.special;
					}

					// An owned item shows no buy button or price, and no buy delegate is attached
					// to its row.
					if (weapons[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						// A buyType of 3 shows two prices: the gold label is 100 times buyPrice
						// and the gem label is buyPrice. A buyPrice of 20 therefore shows 2000 and
						// 20, the same amounts Buy charges.
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;

							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							// Appending the byte writes its number, so a buyType of 1 gives the
							// sprite buyType_1.
							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						
						// The EventDelegate binds OnBuyItem by its name string, so renaming that
						// method stops the button from working. parameters[0].obj passes the row
						// Transform as its argument.
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					
					// The row is reparented first and its local transform reset afterwards, so it
					// sits at the grid origin with unit scale.
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					// The item code as the row name is what OnSelectItem and OnBuyItem parse back.
					// Changing this name breaks both handlers.
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					// Codes listed in refNewItem turn on the row's NewItem badge sprite.
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			// Secondary, melee, defense and skin rows are built with the same steps as primary
			// rows. Only the icon folder and the inventory array checked for ownership differ.
			if (selectItemTypeSub == "Secondary" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopSecondary.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopSecondary[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Weapon/Secondary/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.secondary[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			if (selectItemTypeSub == "Melee" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopMelee.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopMelee[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Weapon/Melee/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.melee[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
		else if (selectItemType == "Defense")
		{
			if (selectItemTypeSub == "Head" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopHead.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopHead[i];
					
					// Only the head list skips codes listed in refEventItem; no row is created for
					// them.
					if (Singleton<DBTableManager>.Instance.refEventItem.ContainsKey(idx))
					{
						continue;
					}
					
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Defense/Head/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			if (selectItemTypeSub == "Face" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopFace.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopFace[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Defense/Face/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			if (selectItemTypeSub == "Back" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopBack.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopBack[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Defense/Back/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			if (selectItemTypeSub == "Foot" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopFoot.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopFoot[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Defense/Foot/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
		else if (selectItemType == "Skin")
		{
			// The Skin category builds rows only for the All subcategory. Any other subcategory
			// name leaves the grid empty.
			if (selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopSkin.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopSkin[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					var obj = Instantiate(itemObject);

					sb.Append("icon/Skin/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					// all item buy check
					if (Singleton<DataManager>.Instance.gameData.userInventory.skin[defineItem.slotNum-1].isHave)
					{
						obj.transform.FindChild("Button_Buy").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
						obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					}
					else
					{
						if(defineItem.buyType == 3)
						{
							int price2 = (int)defineItem.buyPrice;
							int price1 = price2 * 100;
							
							obj.transform.FindChild("BuyType_Single").gameObject.SetActive(false);
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice1").GetComponent<UILabel>().text = price1.ToString();
							obj.transform.FindChild("BuyType_Dual").FindChild("Label_buyPrice2").GetComponent<UILabel>().text = price2.ToString();
						}
						else
						{
							obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

							sb.Append("buyType_");
							sb.Append(defineItem.buyType);
							obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
							sb.Length = 0;
							
							int price = (int)defineItem.buyPrice;
							obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = price.ToString();
						}
						EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
						buyBtn.parameters[0].obj = obj.transform;
						obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					}
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
		else if (selectItemType == "Consume")
		{
			if (selectItemTypeSub == "Bomb" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopBomb.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopBomb[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];

					// Consumables with a buyType of 3 are skipped, so every consumable row shows a
					// single price and the dual group is hidden when the row is created.
					if (defineItem.buyType == 3)
					{
						continue;
					}

					var obj = Instantiate(itemObject);
					
					obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);

					sb.Append("icon/Consume/Bomb/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;

					sb.Append("buyType_");
					sb.Append(defineItem.buyType);
					obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
					sb.Length = 0;
					
					// The row price uses the same level rule as GetPrice: level 0 shows
					// refConsume.buyPrice, and level n shows price[n - 1].
					int tech = Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum-1].level;
					int buyPrice = 0;
					if (tech == 0)
					{
						buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[idx].buyPrice;
					}
					else
					{
						buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[idx].price[tech - 1];
					}
					obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = buyPrice.ToString();
					
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// The buy delegate is attached whatever the owned count, since consumables can
					// be bought repeatedly.
					EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
					buyBtn.parameters[0].obj = obj.transform;
					obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);

					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
			if (selectItemTypeSub == "Medical" || selectItemTypeSub == "All")
			{
				for (int i = 0; i < Singleton<DBTableManager>.Instance.shopMedical.Count; ++i)
				{
					int idx = Singleton<DBTableManager>.Instance.shopMedical[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];

					if (defineItem.buyType == 3)
					{
						continue;
					}

					var obj = Instantiate(itemObject);

					obj.transform.FindChild("BuyType_Dual").gameObject.SetActive(false);
					
					sb.Append("icon/Consume/Medical/icon_");
					sb.Append(defineItem.objName);
					Texture icon = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					obj.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = icon;
					obj.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					sb.Append("buyType_");
					sb.Append(defineItem.buyType);
					obj.transform.FindChild("BuyType_Single").FindChild("Sprite_buyType").GetComponent<UISprite>().spriteName = sb.ToString();
					sb.Length = 0;
					
					int tech = Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum-1].level;
					int buyPrice = 0;
					if (tech == 0)
					{
						buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[idx].buyPrice;
					}
					else
					{
						buyPrice = (int)Singleton<DBTableManager>.Instance.refConsume[idx].price[tech - 1];
					}
					obj.transform.FindChild("BuyType_Single").FindChild("Label_buyPrice").GetComponent<UILabel>().text = buyPrice.ToString();
					
					obj.transform.parent = itemGrid;
					InitTransform(obj.transform);
					
					obj.name = idx.ToString();
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = obj.transform;
					obj.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					
					EventDelegate buyBtn = new EventDelegate(this, "OnBuyItem");
					buyBtn.parameters[0].obj = obj.transform;
					obj.transform.FindChild("Button_Buy").GetComponent<UIButton>().onClick.Add(buyBtn);
					
					itemList.Add(obj);
					
					if (Singleton<DBTableManager>.Instance.refNewItem.ContainsKey(idx))
					{
						obj.transform.FindChild("NewItem").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
		
		// Re-enables the grid on the rebuilt rows and aims the parent's SpringPanel at the zero
		// position, pulling the scroll view back to its origin.
		itemGrid.GetComponent<UIGrid>().enabled = true;
		SpringPanel panel = itemGrid.parent.GetComponent<SpringPanel>();
		panel.target = Vector3.zero;
		panel.enabled = true;
		
		// WaitForSeconds counts scaled time, so the list view and the indicator swap back after
		// 0.1 seconds of game time.
		yield return new WaitForSeconds(0.1f);
		
		itemListView.SetActive(true);
		itemListLoadIndicator.SetActive(false);
	}
	#endregion

	#region Preview	
	public void OnSelectItem(Transform button)
	{
		// Restores the previous row's plain background before the clicked row is highlighted.
		if (curSelectItem != null)
		{
			curSelectItem.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_bar";
		}
		button.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
		curSelectItem = button;
		
		int idx = int.Parse(curSelectItem.name);
		// A click on a different row selects it. A second click on the selected row deselects it
		// instead.
		if (curSelectIdx != idx)
		{
			curSelectIdx = idx;
			UpdateItemInfo(idx);
		}
		else
		{
			// On deselect, curSelectIdx drops to 0, the background returns to plain, and
			// UpdateItemInfo runs with mount false. That call clears the preview for a defense
			// part, leaves the shown panel in place, and still sets the preview for weapons, skins
			// and consumables.
			curSelectIdx = 0;
			UpdateItemInfo(idx, false);
			curSelectItem.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_bar";
		}
	}
	
	/// <summary>
	/// info 창 정보 갱신 및 Mount Preview 갱신 요청
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="mount"></param>
	void UpdateItemInfo(int idx, bool mount = true)
	{
		// Updates the preview and the panel for one item code. With mount false the panel is not
		// switched, but its labels are still rewritten.
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
		
		if (defineItem.itemType == (byte)EItemType.Weapon)
		{
			// Weapons and consumables share the single stand preview, so showing one replaces the
			// other.
			previewItemShop = idx;
			UpdateShopPreview();
			
			if (mount)
			{
				ChangeItemInformation(infoWeapon.obj);
			}
			
			RefWeapon refWeapon = Singleton<DBTableManager>.Instance.refWeapon[idx];
			infoWeapon.damage.text = refWeapon.damage.ToString();
			// Each slider value is the stat divided by its divisor. For example, a bulletPerClip
			// of 30 gives an ammo value of 30 / 200 = 0.15.
			infoWeapon.range.value = refWeapon.distance / RANGE;
			infoWeapon.attackPerSec.value = refWeapon.attackPerSec / ATTACKPERSEC;
			infoWeapon.ammo.value = refWeapon.bulletPerClip / AMMO;
		}
		else if (defineItem.itemType == (byte)EItemType.Defense)
		{
			// For defense items, the code for the part is stored, or cleared when mount is false,
			// and only that part's model is redrawn.
			if (defineItem.partType == (byte)EDefensePart.Head)
			{
				if (mount)
				{
					previewItemHead = idx;
				}
				else
				{
					previewItemHead = 0;
				}
				UpdateMountPreview(UpdateMountType.Head);
			}
			else if (defineItem.partType == (byte)EDefensePart.Face)
			{
				if (mount)
				{
					previewItemFace = idx;
				}
				else
				{
					previewItemFace = 0;
				}
				UpdateMountPreview(UpdateMountType.Face);
			}
			else if (defineItem.partType == (byte)EDefensePart.Back)
			{
				if (mount)
				{
					previewItemBack = idx;
				}
				else
				{
					previewItemBack = 0;
				}
				UpdateMountPreview(UpdateMountType.Back);
			}
			else if (defineItem.partType == (byte)EDefensePart.Foot)
			{
				if (mount)
				{
					previewItemFoot = idx;
				}
				else
				{
					previewItemFoot = 0;
				}
				UpdateMountPreview(UpdateMountType.Foot);
			}
			
			if (mount)
			{
				ChangeItemInformation(infoDefense.obj);
			}
			
			RefDefense refDefense = Singleton<DBTableManager>.Instance.refDefense[idx];
			infoDefense.defense.text = refDefense.defense.ToString();
		}
		else if (defineItem.itemType == (byte)EItemType.CharacterSkin)
		{
			// The skin code is stored even when mount is false. A deselected skin therefore keeps
			// showing until DisablePreview restores the mounted one.
			previewItemSkin = idx;
			UpdateMountPreview(UpdateMountType.Skin);
			
			if (mount)
			{
				ChangeItemInformation(infoSkin.obj);
			}
			
			RefSkin refSkin = Singleton<DBTableManager>.Instance.refSkin[idx];
			infoSkin.health.text = refSkin.health.ToString();
			infoSkin.message.key = defineItem.objName;
			infoSkin.message.value = Localization.Get(defineItem.objName);
		}
		else if (defineItem.itemType == (byte)EItemType.Consume)
		{
			previewItemShop = idx;
			UpdateShopPreview();
			
			if (mount)
			{
				ChangeItemInformation(infoConsume.obj);
			}

			RefConsume refConsume = Singleton<DBTableManager>.Instance.refConsume[idx];
			// refKey
			if (defineItem.partType == (byte)EConsumePart.Bomb)
			{
				// The label key depends on the part: bombs show Damage and medical items show
				// HealHP. Another part keeps whatever key was last set.
				infoConsume.refKey.key = "Damage";
				infoConsume.refKey.value = Localization.Get("Damage");
			}
			else if (defineItem.partType == (byte)EConsumePart.Medical)
			{
				infoConsume.refKey.key = "HealHP";
				infoConsume.refKey.value = Localization.Get("HealHP");
			}
			// refValue
			int tech = GetItemLevel(idx);
			if (tech <= 0)
			{
				infoConsume.refValue.text = refConsume.refValue.ToString();
			}
			else
			{
				infoConsume.refValue.text = refConsume.lv[tech - 1].ToString();
			}
			// desc 
			infoConsume.desc.key = defineItem.objName;
			infoConsume.desc.value = Localization.Get(defineItem.objName);
		}
	}

	/// <summary>
	/// 아이템의 보유 레벨 반환
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	byte GetItemLevel(int idx)
	{
		// Returns 0 when no branch matches the item's part.
		byte level = 0;
		
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
		int partType = defineItem.partType;
		// slotNum is 1-based, so an item with slotNum 1 reads index 0 of its array.
		int slot = defineItem.slotNum - 1;
		var userInv = Singleton<DataManager>.Instance.gameData.userInventory;
		// partType is compared against the weapon, defense and consumable values in this order,
		// and the first equal value wins. itemType is not checked here.
		if (partType == (byte)EPrimaryMelee.Primary)
		{
			var weaponClass = defineItem.weaponClass;
			if (weaponClass == 2)
			{
				level = userInv.primary.shotgun[slot].level;
			}
			else if (weaponClass == 3)
			{
				level = userInv.primary.subMachinegun[slot].level;
			}
			else if (weaponClass == 4)
			{
				level = userInv.primary.rifle[slot].level;
			}
			else if (weaponClass == 5)
			{
				level = userInv.primary.machinegun[slot].level;
			}
			else if (weaponClass == 6)
			{
				level = userInv.primary.special[slot].level;
			}
		}
		else if (partType == (byte)EPrimaryMelee.Secondary)
		{
			level = userInv.secondary[slot].level;
		}
		else if (partType == (byte)EPrimaryMelee.Melee)
		{
			level = userInv.melee[slot].level;
		}
		else if (partType == (byte)EDefensePart.Head)
		{
			level = userInv.head[slot].level;
		}
		else if (partType == (byte)EDefensePart.Face)
		{
			level = userInv.face[slot].level;
		}
		else if (partType == (byte)EDefensePart.Back)
		{
			level = userInv.back[slot].level;
		}
		else if (partType == (byte)EDefensePart.Foot)
		{
			level = userInv.foot[slot].level;
		}
		else if (partType == (byte)EConsumePart.Bomb)
		{
			level = userInv.bomb[slot].level;
		}
		else if (partType == (byte)EConsumePart.Medical)
		{
			level = userInv.medical[slot].level;
		}
		return level;
	}

	/// <summary>
	/// 상점에서 선택된 무기 아이템 preview 갱신
	/// </summary>
	void UpdateShopPreview()
	{
		// A code of 0 leaves any current stand model in place; DisablePreview handles removing it.
		if (previewItemShop != 0)
		{
			// Destroys the previous model, so the stand holds only the newest preview.
			if (slotShopPreviewObj != null)
			{
				Destroy(slotShopPreviewObj);
			}

			DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemShop];
			// The model comes from RSC.Instance, given the item's objName. It is then placed at
			// the stand's local origin.
			GameObject obj = RSC.Instance(defineItem.objName);
			slotShopPreviewObj = obj;
			obj.transform.parent = slotShop;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localEulerAngles = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			// Hides the default stand model while a preview is shown. DisablePreview re-enables
			// it.
			slotShopObj.enabled = false;

			// Rewind followed by Play restarts the stand animation from its beginning for each
			// newly shown item.
			slotShop.GetComponent<Animation>().Rewind();
			slotShop.GetComponent<Animation>().Play();
		}
	}
	
	/// <summary>
	/// 캐릭터에 장착된 방어구 preview 갱신
	/// </summary>
	/// <param name="type"></param>
	void UpdateMountPreview(UpdateMountType type)
	{
		// All redraws every part; any other value redraws only the named part.
		if (type == UpdateMountType.All || type == UpdateMountType.Head)
		{
			if (previewItemHead != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemHead];
				
				// Destroy takes effect at the end of the frame, so the old model remains a child
				// until then, alongside the new one.
				if (slotHead.childCount != 0)
				{
					Destroy(slotHead.GetChild(0).gameObject);
				}

				// Loads the part prefab from Resources under Defense/Head/ followed by objName,
				// and resets it to the slot's origin.
				sb.Append("Defense/Head/");
				sb.Append(defineItem.objName);
				GameObject obj = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				obj.transform.parent = slotHead;
				InitTransform(obj.transform);
			}
			else
			{
				if (slotHead.childCount != 0)
				{
					Destroy(slotHead.GetChild(0).gameObject);
				}
			}
		}
		if (type == UpdateMountType.All || type == UpdateMountType.Face)
		{
			if (previewItemFace != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemFace];
				
				if (slotFace.childCount != 0)
				{
					Destroy(slotFace.GetChild(0).gameObject);
				}
				
				sb.Append("Defense/Face/");
				sb.Append(defineItem.objName);
				GameObject obj = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				obj.transform.parent = slotFace;
				InitTransform(obj.transform);
			}
			else
			{
				if (slotFace.childCount != 0)
				{
					Destroy(slotFace.GetChild(0).gameObject);
				}
			}
		}
		if (type == UpdateMountType.All || type == UpdateMountType.Back)
		{
			if (previewItemBack != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemBack];
				
				if (slotBack.childCount != 0)
				{
					Destroy(slotBack.GetChild(0).gameObject);
				}
				
				sb.Append("Defense/Back/");
				sb.Append(defineItem.objName);
				GameObject obj = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				obj.transform.parent = slotBack;
				InitTransform(obj.transform);
			}
			else
			{
				if (slotBack.childCount != 0)
				{
					Destroy(slotBack.GetChild(0).gameObject);
				}
			}
		}
		if (type == UpdateMountType.All || type == UpdateMountType.Foot)
		{
			if (previewItemFoot != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemFoot];
				
				// The foot part fills two slots with the same model, so both old copies are
				// removed first.
				if (slotFoot[0].childCount != 0)
				{
					Destroy(slotFoot[0].GetChild(0).gameObject);
				}
				if (slotFoot[1].childCount != 0)
				{
					Destroy(slotFoot[1].GetChild(0).gameObject);
				}

				sb.Append("Defense/Foot/");
				sb.Append(defineItem.objName);
				GameObject obj = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				obj.transform.parent = slotFoot[0];
				InitTransform(obj.transform);
				// The second foot model is cloned from the first instance, then reparented to the
				// other slot and reset.
				obj = Instantiate(obj);
				obj.transform.parent = slotFoot[1];
				InitTransform(obj.transform);
			}
			else
			{
				if (slotFoot[0].childCount != 0)
				{
					Destroy(slotFoot[0].GetChild(0).gameObject);
				}
				if (slotFoot[1].childCount != 0)
				{
					Destroy(slotFoot[1].GetChild(0).gameObject);
				}
			}
		}
		// A skin changes only the shared material's texture. A skin code of 0 leaves the current
		// texture unchanged.
		if (type == UpdateMountType.All || type == UpdateMountType.Skin)
		{
			if (previewItemSkin != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[previewItemSkin];
				
				sb.Append("Skin/");
				sb.Append(defineItem.objName);
				Texture tex = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
				characterSkin.mainTexture = tex;
			}
		}
	}

	/// <summary>
	/// 선택된 아이템 해제 처리
	/// </summary>
	public void DisablePreview()
	{
		// Resets every preview code to 0 and removes the models that were shown.
		if (previewItemShop != 0)
		{
			previewItemShop = 0;
			Destroy(slotShopPreviewObj);

			// Brings back the stand's default model that UpdateShopPreview hid.
			slotShopObj.enabled = true;
		}
		if (previewItemHead != 0)
		{
			previewItemHead = 0;
			Destroy(slotHead.GetChild(0).gameObject);
		}
		if (previewItemFace != 0)
		{
			previewItemFace = 0;
			Destroy(slotFace.GetChild(0).gameObject);
		}
		if (previewItemBack != 0)
		{
			previewItemBack = 0;
			Destroy(slotBack.GetChild(0).gameObject);
		}
		if (previewItemFoot != 0)
		{
			previewItemFoot = 0;
			Destroy(slotFoot[0].GetChild(0).gameObject);
			Destroy(slotFoot[1].GetChild(0).gameObject);
		}
		// The texture returns to the skin recorded in userMountInfo.skin, which must be a valid
		// item code.
		if (previewItemSkin != 0)
		{
			previewItemSkin = 0;
			DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.skin];
			sb.Append("Skin/");
			sb.Append(defineItem.objName);
			Texture tex = Resources.Load<Texture>(sb.ToString());
			sb.Length = 0;
			characterSkin.mainTexture = tex;
		}
	}

	/// <summary>
	/// info page play
	/// </summary>
	/// <param name="show"></param>
	void ChangeItemInformation(GameObject show = null)
	{
		// Hides all four panels first, so at most one is visible afterwards.
		infoWeapon.obj.SetActive(false);
		infoDefense.obj.SetActive(false);
		infoSkin.obj.SetActive(false);
		infoConsume.obj.SetActive(false);
		
		// UnityEngine.Object converts to false when it is null or destroyed, so calling with no
		// argument leaves every panel hidden.
		if (show)
		{
			show.SetActive(true);
			
			if (show == infoWeapon.obj)
			{
				// This reads curSelectIdx, so it must run after OnSelectItem has stored the new
				// index. Melee weapons hide the ammo slider and its label.
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[curSelectIdx];
				
				if (defineItem.partType == (byte)EPrimaryMelee.Melee)
				{
					infoWeapon.ammo.gameObject.SetActive(false);
					infoWeapon.labelAmmo.gameObject.SetActive(false);
				}
				else
				{
					infoWeapon.ammo.gameObject.SetActive(true);
					infoWeapon.labelAmmo.gameObject.SetActive(true);
				}
			}
		}
	}
	#endregion
	
	#region util
	/// <summary>
	/// camera setting
	/// </summary>
	/// <param name="mode"></param>
	void ChangeCameraView(CameraMode mode)
	{
		// All three cameras are deactivated, then the one matching the mode is enabled. Each of
		// the three modes leaves exactly one active.
		mainCam.SetActive(false);
		weaponCam.SetActive(false);
		playerCam.SetActive(false);
		
		if (mode == CameraMode.Main)
		{
			mainCam.SetActive(true);
		}
		else if (mode == CameraMode.WeaponShop)
		{
			weaponCam.SetActive(true);
		}
		else if (mode == CameraMode.Player)
		{
			playerCam.SetActive(true);
		}
	}

	/// <summary>
	/// 모델 초기화
	/// </summary>
	/// <param name="target"></param>
	void InitTransform(Transform target)
	{
		// Puts the model at its parent's origin with no rotation and unit local scale, so it takes
		// its placement from the slot or grid it was parented to.
		target.localPosition = Vector3.zero;
		target.localEulerAngles = Vector3.zero;
		target.localScale = Vector3.one;
	}
	#endregion
}
