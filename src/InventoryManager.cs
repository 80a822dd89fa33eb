/*
 * Runs an inventory screen. It builds a scrollable list of the items the user owns for the chosen
 * tab and subtab, mounts or unmounts an item when its row is clicked, and runs a scroll-based
 * upgrade popup whose result is random. Item definitions come from Singleton<DBTableManager>
 * tables keyed by item index. Ownership, upgrade levels and mounted indices live in
 * Singleton<DataManager>.gameData, which is saved after mount and level changes. Each row
 * GameObject is named by its item index, and the click handlers and highlight updates use that
 * name to find the item again. The upgrade flow works in order: ShowUpgradePopup records the
 * target, then UseScroll starts PlayUpgradeEvent, which rolls the result partway through its
 * animation and keeps the popup locked through isUpgrade until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// OnSelectItem and ShowUpgradePopup are bound by method name through EventDelegate, and
/// InitStartPanel, UpdateItemList and PlayUpgradeEvent are started by name with StartCoroutine.
/// Renaming any of these methods breaks those calls without a compile error.
/// </summary>
public class InventoryManager : MonoBehaviour 
{
	// 무기 능력치 계산용 최대 값.
	private const float RANGE = 80.0f;
	/// <summary>
	/// ATTACKPERSEC and AMMO work like RANGE above: each is a divisor that turns a raw weapon stat
	/// into a UISlider value. For example, 10 attacks per second shows as 10 / 20 = 0.5, a 50-round
	/// clip as 50 / 200 = 0.25, and a distance of 40 as 40 / 80 = 0.5.
	/// </summary>
	private const float ATTACKPERSEC = 20.0f;
	private const float AMMO = 200.0f;

	/* private members */
	private int curSelectIdx = 0;

	/* public inspector property. */
	public InfoWeapon infoWeapon;
	public InfoDefense infoDefense;
	public InfoSkin infoSkin;
	public InfoConsume infoConsume;
	/// <summary>
	/// Parent of every list row. Its own parent carries the SpringPanel that UpdateItemList sends
	/// back to the origin after each rebuild.
	/// </summary>
	public Transform itemGrid;
	/// <summary>
	/// Row prefab. Every row looks up its children by name (Texture, Label_objName,
	/// Label_techLevel, Background, Button_Upgrade, EventItem, Label_amount) and reads a
	/// UIEventTrigger, so the prefab needs all of them.
	/// </summary>
	public GameObject itemObject;
	/// <summary>
	/// Tab and subtab buttons that are currently highlighted. The part of each button name after
	/// its first seven characters is the category (for example Weapon) or subcategory (for example
	/// All) that UpdateItemList compares against, so button names must keep that seven-character
	/// prefix.
	/// </summary>
	public Transform curSelectItemType;
	public Transform curSelectItemTypeSub;
	/// <summary>
	/// Shared material whose mainTexture UpdateMountInfo replaces with the mounted skin texture.
	/// </summary>
	public Material characterSkin;
	/// <summary>
	/// Anchor transforms for mounted models. UpdateMountInfo destroys an anchor's first child and
	/// instantiates the newly mounted prefab under it.
	/// </summary>
	public Transform slotPrimary;
    public Transform slotSecondary;
    public Transform slotHead;
    public Transform slotFace;
    public Transform slotBack;
    /// <summary>
    /// Exactly two anchors are used. The foot model is instantiated under element 0 and a clone of
    /// it under element 1.
    /// </summary>
    public Transform[] slotFoot = new Transform[2];
    /// <summary>
    /// Hidden while UpdateItemList rebuilds the rows, with itemListLoadIndicator shown in its
    /// place. The two are swapped back after a short delay.
    /// </summary>
    public GameObject itemListView;
    public GameObject itemListLoadIndicator;
	/// <summary>
	/// Icons for the mounted primary, secondary, melee and consume items. Each is set to null when
	/// the matching mount index is 0.
	/// </summary>
	public UITexture mountTexturePrimary;
	public UITexture mountTextureSecaondary;
	public UITexture mountTextureMelee;
	public UITexture mountTextureConsume1;
	public UITexture mountTextureConsume2;

	/* Scroll */
	public PopupUpgrade popupUpgrade;
	/// <summary>
	/// 1 selects the normal upgrade scroll and 2 the blessed one; SelectScroll sets it. The value
	/// is also used directly as the refScroll key that supplies the success and degrade chances.
	/// </summary>
	private byte upgradeScrollType = 0;
	/// <summary>
	/// 1 for weapon, 2 for defense and 3 for consume. ShowUpgradePopup sets it so that
	/// PlayUpgradeEvent refreshes the matching info panel after the roll.
	/// </summary>
	private byte upgradeItemType = 0;
	/// <summary>
	/// Item index of the item shown in the upgrade popup. GetItemLevel() with no argument,
	/// SetItemLevel and the three popup fill methods all act on it.
	/// </summary>
	private int upgradeIdx = 0;
	/// <summary>
	/// The list row of that item. UpdateItemTransform rewrites its level label and name colour
	/// after each roll.
	/// </summary>
	private Transform upgradeIdxTransform;

	/* Popup Weapon Information */
	public PopupWeaponInfo popupWeaponInfo;

	/* Popup Defense Information */
	public PopupDefenseInfo popupDefenseInfo;

	/* Popup Consume Information */
	public PopupConsumeInfo popupConsumeInfo;
	
	/// <summary>
	/// Colours for the level bands chosen by InitNameColor.
	/// </summary>
	public ItemNameColor itemNameColor;

	/// <summary>
	/// Clips played when an item is mounted or unmounted.
	/// </summary>
	public ItemSoundClip itemSoundClip;

	/* Reference */
	public MainManager mainManager;

	/* private members */
	private List<GameObject> itemList = new List<GameObject>();
	/// <summary>
	/// One builder shared by every resource path and label in this class. Each use ends with Length
	/// = 0, so the next use starts empty; any use that skips that reset leaks its text into the
	/// following string.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	/// <summary>
	/// True from the moment a scroll is spent until PlayUpgradeEvent finishes. While it is set,
	/// UseScroll, SelectScroll and HideUpgradePopup return without doing anything.
	/// </summary>
	private bool isUpgrade = false;

    /// <summary>
    /// Plays every sound effect here through PlayOneShot at the user's SFX volume from gameOption.
    /// </summary>
    public AudioSource audio;

	void Awake()
	{
		// Builds all mounted models and icons from the saved mount info when the component wakes,
		// so the character shows its current gear as soon as the screen is up.
		UpdateMountInfo(UpdateMountType.All);
	}

	public void InitSelectItemType(Transform button)
	{
		// Started by name so the simulated click can be delayed by a frame in InitStartPanel.
		StartCoroutine("InitStartPanel", button);
	}

	IEnumerator InitStartPanel(Transform button)
	{
		// Waits one frame, so the click below runs after the current frame's setup rather than in
		// the middle of it.
		yield return null;
		// SendMessage calls OnClick on the button's GameObject, so the button's own click handling
		// runs as if the user had pressed it.
		button.GetComponent<UIButton>().SendMessage("OnClick");
	}

	public void OnSelectItemType(Transform button)
	{
		// On the first selection there is no previous tab, so there is nothing to reset.
		if(curSelectItemType != null)
		{
			curSelectItemType.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_bar";
			// Restores the plain icon: a button whose name ends in Weapon after the prefix gets
			// icon_Weapon, while the highlighted form below adds _H.
			curSelectItemType.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + curSelectItemType.name.Substring(7);
		}

		button.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_overay";
		button.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + button.name.Substring(7) + "_H";

		// Only the tab is recorded here. The list itself is rebuilt when a subtab is chosen in
		// OnSelectItemTypeSub.
		curSelectItemType = button;
	}

	public void OnSelectItemTypeSub(Transform button)
	{
		if(curSelectItemTypeSub != null)
		{
			curSelectItemTypeSub.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_bar";
			curSelectItemTypeSub.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + curSelectItemTypeSub.name.Substring(7);
		}
		
		button.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn10_overay";
		button.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "icon_" + button.name.Substring(7) + "_H";
		
		curSelectItemTypeSub = button;

		// Started by name so the rebuild can wait briefly before revealing the list.
		StartCoroutine("UpdateItemList");
	}

	/// <summary>
	/// Rebuilds the rows from scratch for the current tab and subtab. It destroys the old rows,
	/// walks the shop index list of each matching part, skips items the user does not own, and
	/// creates one row per owned item. Both curSelectItemType and curSelectItemTypeSub must already
	/// be set. With the subtab All, every branch of the tab runs, so rows appear grouped by part in
	/// branch order.
	/// </summary>
	IEnumerator UpdateItemList()
	{
		// Both strings drop the first seven characters of the button name. A name exactly seven
		// characters long gives an empty string, which matches no branch and leaves the list
		// empty.
		string selectItemType = curSelectItemType.name.Substring(7);
		string selectItemTypeSub = curSelectItemTypeSub.name.Substring(7);

		// 아이템 리스트 뷰 숨기기.
		itemListView.SetActive(false);
		itemListLoadIndicator.SetActive(true);

		// 출력될 아이템 리스트 초기화.
		for(int i = 0; i < itemList.Count; i++)
		{
			// Destroy takes effect at the end of the frame, but the list is cleared straight away,
			// so later name lookups never find the old rows.
			Destroy(itemList[i]);
		}
		itemList.Clear();
		
		if(selectItemType == "Weapon")
		{
			if(selectItemTypeSub == "Primary" || selectItemTypeSub == "All")
			{
				// The shop list holds item indices in display order, and count is read once when
				// the loop starts.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopPrimary.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopPrimary[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// weaponClass selects which primary sub-array holds this item's ownership and
					// level: 2 shotgun, 3 subMachinegun, 4 rifle, 5 machinegun, 6 special.
					byte weaponClass = defineItem.weaponClass;
					InvenWeapon[] weapons = null;
					if(weaponClass == 2)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun;
					}
					else if(weaponClass == 3)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun;
					}
					else if(weaponClass == 4)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle;
					}
					else if(weaponClass == 5)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun;
					}
					else if(weaponClass == 6)
					{
						weapons = Singleton<DataManager>.Instance.gameData.userInventory.primary.special;
					}
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!weapons[defineItem.slotNum - 1].isHave)
					{
						// slotNum is one-based, so an item with slotNum 1 is checked at element 0
						// of its array.
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					// Icon path inside Resources. For example, an objName of Rifle01 gives
					// icon/Weapon/Primary/icon_Rifle01; if no texture exists there, Resources.Load
					// returns null and the row shows no icon.
					sb.Append("icon/Weapon/Primary/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					// The name colour follows the item's upgrade level through InitNameColor; for
					// example, level 6 gives the rare colour.
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(weapons[defineItem.slotNum - 1].level);
					
					sb.Append("+");
					sb.Append(weapons[defineItem.slotNum - 1].level);
					// Shows the level as +N, for example +3.
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(weapons[defineItem.slotNum - 1].level);
					
					// The row of the mounted item gets the highlighted background. ChangeMountItem
					// and UnMountItem switch it to Popup_btn3_bar when the mount moves elsewhere.
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.primary == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					// The row name is the item index as text. OnSelectItem and ShowUpgradePopup
					// read it back with int.Parse, and ChangeMountItem and UnMountItem find rows
					// by comparing against it.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					// The delegate's first parameter is preset to this row's transform, which is
					// the argument OnSelectItem receives when the row is clicked.
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					
					// Upgrade button
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					// The row's Button_Upgrade child opens the upgrade popup for this same item.
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
			
			if(selectItemTypeSub == "Secondary" || selectItemTypeSub == "All")
			{
				// Secondary rows are built like primary ones, but ownership and level come
				// straight from the secondary array by slot, with no weapon-class step.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopSecondary.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopSecondary[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.secondary[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Weapon/Secondary/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.secondary[defineItem.slotNum - 1].level);
					
					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.secondary[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.secondary[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.secondary == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					
					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
			
			if(selectItemTypeSub == "Melee" || selectItemTypeSub == "All")
			{
				// Melee rows read the melee array and compare against the mounted melee index to
				// pick the highlighted row.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopMelee.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopMelee[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.melee[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Weapon/Melee/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.melee[defineItem.slotNum - 1].level);

					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.melee[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;

					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.melee[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.melee == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
		}
		else if(selectItemType == "Defense")
		{
			if(selectItemTypeSub == "Head" || selectItemTypeSub == "All")
			{
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopHead.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopHead[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이거나 없는 아이템은 리스트에 출력하지 않음.
					if(!Singleton<DBTableManager>.Instance.refEventItem.ContainsKey(idx))
					{
						// Items listed in refEventItem are shown whether or not the user owns
						// them; every other head item must be owned to get a row.
						if(!Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum - 1].isHave)
						{
							continue;
						}
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Defense/Head/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum - 1].level);
					

					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.head == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
					
					// Event 아이템일 경우 처리.
					if(Singleton<DBTableManager>.Instance.refEventItem.ContainsKey(idx))
					{
						// Event rows show their marker and hide the level label and upgrade
						// button, so the upgrade popup cannot be opened from these rows.
						item.transform.FindChild("EventItem").GetComponent<UISprite>().enabled = true;
						item.transform.FindChild("Label_techLevel").gameObject.SetActive(false);
						item.transform.FindChild("Button_Upgrade").gameObject.SetActive(false);
					}
				}
			}
			
			if(selectItemTypeSub == "Face" || selectItemTypeSub == "All")
			{
				// Face, back and foot rows follow the same steps as head rows, without the
				// event-item exception.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopFace.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopFace[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Defense/Face/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum - 1].level);

					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.face == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}

			if(selectItemTypeSub == "Back" || selectItemTypeSub == "All")
			{
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopBack.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopBack[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Defense/Back/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum - 1].level);
					
					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.back == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}			
			}

			if(selectItemTypeSub == "Foot" || selectItemTypeSub == "All")
			{
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopFoot.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopFoot[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Defense/Foot/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum - 1].level);
					
					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum - 1].level);
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.foot == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
		}
		else if(selectItemType == "Skin")
		{
			// Skins only respond to the All subtab; any other subtab leaves the list empty.
			if(selectItemTypeSub == "All")
			{
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopSkin.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopSkin[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.skin[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Skin/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.skin == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}

					// Skins have no upgrade, so the button is hidden and no upgrade delegate is
					// attached. Skin rows also write no level text or level colour.
					item.transform.FindChild("Button_Upgrade").gameObject.SetActive(false);
					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
		}
		else if(selectItemType == "Consume")
		{
			if(selectItemTypeSub == "Bomb" || selectItemTypeSub == "All")
			{
				// Consumable rows add an owned count to the usual name and level labels.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopBomb.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopBomb[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Consume/Bomb/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum - 1].level);
					
					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;

					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum - 1].level);
					
					// The count is shown as x N, for example x 5 for five bombs.
					sb.Append("x ");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.bomb[defineItem.slotNum - 1].amount);
					item.transform.FindChild("Label_amount").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;

					// A consumable counts as mounted if its index sits in either consume slot.
					// Elsewhere, slot 0 holds the bomb and slot 1 the medical kit.
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] == idx ||
					   Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1] == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}

					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
			
			if(selectItemTypeSub == "Medical" || selectItemTypeSub == "All")
			{
				// Medical rows mirror bomb rows, reading the medical array for ownership, level
				// and amount.
				for(int i = 0, count = Singleton<DBTableManager>.Instance.shopMedical.Count; i < count; i++)
				{
					// Setting dbTable index.
					int idx = Singleton<DBTableManager>.Instance.shopMedical[i];
					DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
					
					// 소지하지 않은 아이템이면 리스트에 출력하지 않음.
					if(!Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum - 1].isHave)
					{
						continue;
					}
					
					// 소지하고 있으면 리스트에 아이템 표시.
					GameObject item = Instantiate(itemObject);
					
					sb.Append("icon/Consume/Medical/icon_");
					sb.Append(defineItem.objName);
					Texture iconTexture = Resources.Load<Texture>(sb.ToString());
					sb.Length = 0;
					
					item.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = iconTexture;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().text = defineItem.objName;
					item.transform.FindChild("Label_objName").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum - 1].level);
				 
					sb.Append("+");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum - 1].level);
					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;

					item.transform.FindChild("Label_techLevel").GetComponent<UILabel>().color = InitNameColor(Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum - 1].level);
					
					sb.Append("x ");
					sb.Append(Singleton<DataManager>.Instance.gameData.userInventory.medical[defineItem.slotNum - 1].amount);
					item.transform.FindChild("Label_amount").GetComponent<UILabel>().text = sb.ToString();
					sb.Length = 0;
					
					if(Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] == idx ||
					   Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1] == idx)
					{
						item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
					}

					
					item.transform.parent = itemGrid; // Attach to item grid.
					InitTransform(item.transform); // Initialize transfrom.
					item.name = idx.ToString(); // Set indentifier.
					
					// Add listener OnClick.
					EventDelegate eventBtn = new EventDelegate(this, "OnSelectItem");
					eventBtn.parameters[0].obj = item.transform;
					item.GetComponent<UIEventTrigger>().onClick.Add(eventBtn);

					// upgrade
					EventDelegate upgradeBtn = new EventDelegate(this, "ShowUpgradePopup");
					upgradeBtn.parameters[0].obj = item.transform;
					item.transform.FindChild("Button_Upgrade").GetComponent<UIButton>().onClick.Add(upgradeBtn);
					
					// Add item to Item List.
					itemList.Add(item);
				}
			}
		}
		
		// 리셋위치.
		itemGrid.GetComponent<UIGrid>().enabled = true;
		
		// Sends the list's scroll panel back to the origin, so a rebuilt list starts at the top
		// instead of keeping the previous scroll offset.
		SpringPanel panel = itemGrid.parent.GetComponent<SpringPanel>();
		panel.target = Vector3.zero;
		panel.enabled = true;

		// Gives the grid and panel 0.1 seconds to settle while the list is still hidden behind the
		// load indicator.
		yield return new WaitForSeconds(0.1f);

		itemListView.SetActive(true);
		itemListLoadIndicator.SetActive(false);
	}
	
	/// <summary>
	/// Clicking a row that is not the current selection mounts it and shows its info. Clicking the
	/// same row again takes the unmount path and resets curSelectIdx to 0. For example, clicking
	/// item 12 three times mounts it, unmounts it, then mounts it again.
	/// </summary>
	public void OnSelectItem(Transform button)
	{
		// The row name is the item index set when the row was built.
		int obtainID = int.Parse(button.name);
		
		if(curSelectIdx != obtainID)
		{
			curSelectIdx = obtainID;
			UpdateItemInfo(obtainID);
		}
		else
		{
			curSelectIdx = 0;
			UnMountItem(obtainID);
		}
	}
	
	/// <summary>
	/// Opens the upgrade popup for the clicked row. It resets the scroll choice to the normal
	/// scroll, replaces the preview model, fills the info panel for the item's type and shows the
	/// popup objects. It must run before UseScroll, which acts on the upgradeIdx and
	/// upgradeIdxTransform set here.
	/// </summary>
	public void ShowUpgradePopup(Transform button)
	{
		upgradeIdx = int.Parse(button.name);
		upgradeIdxTransform = button;		
		// Selects the normal scroll each time the popup opens. SelectScroll ignores this call
		// while an upgrade is still running.
		SelectScroll("Button_SelectUpScroll");
		
		if(popupUpgrade.curUpgradeObj != null)
		{
			// Only one preview model exists at a time, so the previous one is destroyed first.
			Destroy(popupUpgrade.curUpgradeObj);
		}
		
		DefineItem upgradeItem = Singleton<DBTableManager>.Instance.defineItem[upgradeIdx];
		// The preview is the object RSC.Instance returns for the item's objName. It is placed at
		// the origin of itemRoot with no rotation and unit scale, before any per-part offset
		// below.
		GameObject obj = RSC.Instance(upgradeItem.objName);
		popupUpgrade.curUpgradeObj = obj;
		obj.transform.parent = popupUpgrade.itemRoot;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		if(upgradeItem.itemType == (byte)EItemType.Weapon)
		{
			// Remembered so that PlayUpgradeEvent refreshes the same kind of panel once the roll
			// is done.
			upgradeItemType = 1;
			UpdateWeaponInfo();
		}
		else if(upgradeItem.itemType == (byte)EItemType.Defense)
		{
			upgradeItemType = 2;
			UpdateDefenseInfo();

			// Face and back models are raised so they sit in view of the preview.
			// Other parts stay at the origin.
			if(upgradeItem.partType == (byte)EDefensePart.Face)
			{
				obj.transform.localPosition = new Vector3(0, 0.05f, 0);
			}
			else if(upgradeItem.partType == (byte)EDefensePart.Back)
			{
				obj.transform.localPosition = new Vector3(0, 0.5f, 0);
			}
		}
		else if(upgradeItem.itemType == (byte)EItemType.Consume)
		{
			upgradeItemType = 3;
			UpdateConsumeInfo();
		}

		// Play standing scroll animation.
		popupUpgrade.itemRoot.GetComponent<Animation>().Play("SlotShop_Rotate");

		// Update scroll boundary values.
		UpdateScrollAmount();
		
		// Shows every popup object; HideUpgradePopup turns the same array off.
		for(int i = 0; i < popupUpgrade.obj.Length; i++)
		{
			popupUpgrade.obj[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// Closing is refused while isUpgrade is set, so the popup stays open until PlayUpgradeEvent
	/// ends.
	/// </summary>
	public void HideUpgradePopup()
	{
		// 강화가 진행중일 때 ...
		if(isUpgrade)
		{
			return;
		}
		
		for(int i = 0; i < popupUpgrade.obj.Length; i++)
		{
			popupUpgrade.obj[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Called with a button name. Only the two names below are acted on; any other name leaves
	/// upgradeScrollType unchanged.
	/// </summary>
	public void SelectScroll(string name)
	{
		// 강화가 진행중일 때 ...
		if(isUpgrade)
		{
			return;
		}
		
		if(name == "Button_SelectUpScroll")
		{
			upgradeScrollType = 1;
			popupUpgrade.scrollDesc.key = "LT_UpScrollDesc";
			popupUpgrade.scrollDesc.value = Localization.Get("LT_UpScrollDesc");
			// The chosen scroll's button gets the highlighted sprite and its animation plays,
			// while the other button is dimmed and its animation stops.
			popupUpgrade.scrollBtn1.normalSprite = "Background_strengthen_overay";
			popupUpgrade.scrollBtn2.normalSprite = "Background_inapp";
			popupUpgrade.scrollAnim1.Play();
			popupUpgrade.scrollAnim2.Stop();
		}
		else if(name == "Button_SelectBUpScroll")
		{
			upgradeScrollType = 2;
			popupUpgrade.scrollDesc.key = "LT_BUpScrollDesc";
			popupUpgrade.scrollDesc.value = Localization.Get("LT_BUpScrollDesc");
			popupUpgrade.scrollBtn1.normalSprite = "Background_inapp";
			popupUpgrade.scrollBtn2.normalSprite = "Background_strengthen_overay";
			popupUpgrade.scrollAnim1.Stop();
			popupUpgrade.scrollAnim2.Play();
		}
	}
	
	/// <summary>
	/// Spends one scroll of the selected type and starts the upgrade animation; the result is
	/// decided later inside PlayUpgradeEvent. Nothing happens at level 10 or above or while an
	/// upgrade runs. An alert is shown instead when the chosen scroll count is zero or less.
	/// </summary>
	public void UseScroll()
	{
		// 기술 레벨이 10(MAX) 이면 return ...
		if(GetItemLevel() >= 10)
		{
			return;
		}

		// 강화가 진행중일 때 ...
		if(isUpgrade)
		{
			return;
		}
		
		if(upgradeScrollType == 1)
		{
			// 강화 스크롤을 가지고 있지 않으면 return ...
			if(Singleton<DataManager>.Instance.gameDataACT.upgradeScroll <= 0)
			{
                // The alert replaces the upgrade, and the scroll count stays as it was.
                mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughUpScroll, "Alert_Title_Scroll", "Alert_Msg_Scroll", "YES", "NO");
				return;
			}

            audio.PlayOneShot(popupUpgrade.upgradeSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);

            // 강화 스크롤 감소 & 저장 & 업데이트.
			Singleton<DataManager>.Instance.gameDataACT.upgradeScroll--;
			// Passes the spent scroll kind to MainManager.UpdateUserWallet after the count has
			// dropped.
			mainManager.UpdateUserWallet(MainManager.WalletType.UpScroll);
			
			// Set before the coroutine starts, so a second tap arriving before the animation ends
			// returns early instead of spending another scroll.
			isUpgrade = true;

			// Started by name; the result is rolled at step 30 of the coroutine's loop.
			StartCoroutine("PlayUpgradeEvent");
		}
		else if(upgradeScrollType == 2)
		{
			// 축복된 강화 스크롤을 가지고 있지 않으면 return ...
			if(Singleton<DataManager>.Instance.gameDataACT.blessedUpgradeScroll <= 0)
			{
                mainManager.ShowPanelAlert(MainManager.AlertType.NotEnoughBlessedUpScroll, "Alert_Title_Scroll", "Alert_Msg_Scroll", "YES", "NO");
				return;
			}

            audio.PlayOneShot(popupUpgrade.upgradeSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);

			// 강화 스크롤 감소 & 저장 & 업데이트.
			Singleton<DataManager>.Instance.gameDataACT.blessedUpgradeScroll--;
			mainManager.UpdateUserWallet(MainManager.WalletType.BUpScroll);
			
			isUpgrade = true;
			
			StartCoroutine("PlayUpgradeEvent");
		}
		
		// Update scroll boundary values.
		UpdateScrollAmount();
	}
	
	/// <summary>
	/// Writes both scroll counts as x N; for example, 3 normal scrolls show as x 3. It runs when
	/// the popup opens and after each UseScroll call.
	/// </summary>
	private void UpdateScrollAmount()
	{
		// Update scroll amount.
		sb.Append("x ");
		sb.Append(Singleton<DataManager>.Instance.gameDataACT.upgradeScroll.ToString());
		popupUpgrade.scrollAmount1.text = sb.ToString();
		sb.Length = 0;
		sb.Append("x ");
		sb.Append(Singleton<DataManager>.Instance.gameDataACT.blessedUpgradeScroll.ToString());
		popupUpgrade.scrollAmount2.text = sb.ToString();
		sb.Length = 0;
	}
	
	/// <summary>
	/// Fills the popup's weapon panel for upgradeIdx and shows it as the only visible panel. Above
	/// level 0 the name reads +N followed by two spaces and then the name. Damage at level 0 is the
	/// base damage; otherwise it is lv[level − 1]. The next-level preview reads lv[level].
	/// </summary>
	private void UpdateWeaponInfo()
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[upgradeIdx];
		RefWeapon refWeapon = Singleton<DBTableManager>.Instance.refWeapon[upgradeIdx];
		
		// Upgdate Weapon properties. 
		int lv = GetItemLevel();
		if(lv > 0)
		{
			sb.Append("+");
			sb.Append(lv.ToString());
			sb.Append("  ");
		}
		sb.Append(defineItem.objName);
		
		popupWeaponInfo.objName.text = sb.ToString();
		sb.Length = 0;
		popupWeaponInfo.objName.color = InitNameColor(lv);
		
		// Weapon damage.
		if(lv == 0)
		{
			popupWeaponInfo.damage.text = refWeapon.damage.ToString();
		}
		else
		{
			// refWeapon.lv holds the damage for each level, with element 0 for level 1, so a
			// level-3 weapon reads lv[2].
			popupWeaponInfo.damage.text = refWeapon.lv[lv-1].ToString();
		}
		
		// Weapon range.
		float range = refWeapon.distance / RANGE;
		popupWeaponInfo.range.value = range;
		
		// Weapon attack speed.
		float speed = refWeapon.attackPerSec / ATTACKPERSEC;
		popupWeaponInfo.attackPerSec.value = speed;
		
		// Weapon ammo.
		float ammu = refWeapon.bulletPerClip / AMMO;
		popupWeaponInfo.ammo.value = ammu;
		
		// Upgrade value.
		if(lv < 10)
		{
			popupWeaponInfo.nextInfo.SetActive(true);
			// Preview of the next level: at level 3 it shows lv[3], the damage for level 4. The
			// preview is hidden at level 10 or above.
			popupWeaponInfo.nextDamage.text = refWeapon.lv[lv].ToString();
		}
		else
		{
			popupWeaponInfo.nextInfo.SetActive(false);
		}
		
		// Only one of the three popup panels is visible at a time.
		popupWeaponInfo.obj.SetActive(true);
		popupDefenseInfo.obj.SetActive(false);
        popupConsumeInfo.obj.SetActive(false);
	}
	
	/// <summary>
	/// Same layout as the weapon panel, with defense values instead of damage plus up to four extra
	/// stat lines.
	/// </summary>
	private void UpdateDefenseInfo()
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[upgradeIdx];
		RefDefense refDefense = Singleton<DBTableManager>.Instance.refDefense[upgradeIdx];
		
		// Upgdate Defense properties. 
		int lv = GetItemLevel();
		if(lv > 0)
		{
			sb.Append("+");
			sb.Append(lv.ToString());
			sb.Append("  ");
		}
		sb.Append(defineItem.objName);
		
		popupDefenseInfo.objName.text = sb.ToString();
		sb.Length = 0;
		popupDefenseInfo.objName.color = InitNameColor(lv);
		
		// Defense value.
		if(lv == 0)
		{
			popupDefenseInfo.defense.text = refDefense.defense.ToString();
		}
		else
		{
			popupDefenseInfo.defense.text = refDefense.lv[lv-1].ToString();
		}
		
		// Addtional upgrade property.
		int len = refDefense.addOption.Length;
		// Exactly four stat labels are written. Labels beyond addOption.Length are blanked, and
		// options past the fourth are not shown.
		for(int i = 0; i < 4; i++)
		{
			if(i < len)
			{
				// Each option is an index into the defineAddStats table.
				DefineAddStats addStats = Singleton<DBTableManager>.Instance.defineAddStats[refDefense.addOption[i]];
				
				sb.Append("+");
				sb.Append(addStats.amount);
				// addType 2 marks a percentage: amount 5 shows as +5% followed by the localized
				// description, while other types show +5 and the description.
				if(addStats.addType == 2)
				{
					sb.Append("%");
				}
				sb.Append(" ");
				sb.Append(Localization.Get(addStats.desc));
				popupDefenseInfo.addStat[i].text = sb.ToString();
				sb.Length = 0;
			}
			else
			{
				popupDefenseInfo.addStat[i].text = string.Empty;
			}
		}
		
		// Upgrade value.
		if(lv < 10)
		{
			popupDefenseInfo.nextInfo.SetActive(true);
			popupDefenseInfo.nextDefense.text = refDefense.lv[lv].ToString();
		}
		else
		{
			popupDefenseInfo.nextInfo.SetActive(false);
		}
		
		popupWeaponInfo.obj.SetActive(false);
		popupDefenseInfo.obj.SetActive(true);
		popupConsumeInfo.obj.SetActive(false);
	}
	
	/// <summary>
	/// Fills the consume panel the same way, using the per-level values in refConsume and a
	/// description localized from the item name.
	/// </summary>
	private void UpdateConsumeInfo()
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[upgradeIdx];
		RefConsume refConsume = Singleton<DBTableManager>.Instance.refConsume[upgradeIdx];
		
		// Upgdate Consume properties. 
		int lv = GetItemLevel();
		if(lv > 0)
		{
			sb.Append("+");
			sb.Append(lv.ToString());
			sb.Append("  ");
		}
		sb.Append(defineItem.objName);
		
		popupConsumeInfo.objName.text = sb.ToString();
		sb.Length = 0;
		popupConsumeInfo.objName.color = InitNameColor(lv);
		
		// Bombs show damage and medical kits show healing. Any other partType keeps
		// the key from the previously shown item.
		if(defineItem.partType == (byte)EConsumePart.Bomb)
		{
			popupConsumeInfo.refKey.key = "Damage";
			popupConsumeInfo.refKey.value = Localization.Get("Damage");
		}
		else if(defineItem.partType == (byte)EConsumePart.Medical)
		{
			popupConsumeInfo.refKey.key = "HealHP";
			popupConsumeInfo.refKey.value = Localization.Get("HealHP");
		}
		
		// Consume value.
		if(lv == 0)
		{
			popupConsumeInfo.refValue.text = refConsume.refValue.ToString();
		}
		else
		{
			popupConsumeInfo.refValue.text = refConsume.lv[lv-1].ToString();
		}
		
		// The description uses objName as its localization key, just as the skin panel does.
		popupConsumeInfo.desc.key = defineItem.objName;
		popupConsumeInfo.desc.value = Localization.Get(defineItem.objName);
		
		// Upgrade value.
		if(lv < 10)
		{
			popupConsumeInfo.nextInfo.SetActive(true);
			popupConsumeInfo.nextRefValue.text = refConsume.lv[lv].ToString();
		}
		else
		{
			popupConsumeInfo.nextInfo.SetActive(false);
		}
		
		popupWeaponInfo.obj.SetActive(false);
		popupDefenseInfo.obj.SetActive(false);
        popupConsumeInfo.obj.SetActive(true);
	}

	/// <summary>
	/// Maps a level to a name colour by band: 9 and up legendary, 7–8 unique, 5–6 rare, 3–4
	/// Infrequent, and anything below 3, negatives included, common. For example, level 6 fails the
	/// 9 and 7 checks and returns rare.
	/// </summary>
	private Color InitNameColor(int lv)
	{
		// 레벨에 따른 이름 텍스트 색상처리.
		Color color;
		float lvNumber = lv;
		if(9 <= lvNumber)
		{
			color = itemNameColor.legendary;
		}
		else if(7 <= lvNumber)
		{
			color = itemNameColor.unique;
		}
		else if(5 <= lvNumber)
		{
			color = itemNameColor.rare;
		}
		else if(3 <= lvNumber)
		{
			color = itemNameColor.Infrequent;
		}
		else
		{
			color = itemNameColor.common;
		}

		return color;
	}

	#region Upgrade function

	/// <summary>
	/// Animates the spin and applies the result over 45 steps of 0.1 seconds each, about 4.5
	/// seconds in all. After the roll it refreshes the panels for upgradeIdx, clears isUpgrade, and
	/// moves the tutorial on when the game is in start mode.
	/// </summary>
	private IEnumerator PlayUpgradeEvent()
	{
		// Steps 1 to 30 add 1.5 to the rotate animation's speed and steps 31 to 45 subtract 3.0.
		// The speed therefore rises by 45 and falls by 45, ending where it started.
		for(int i = 1; i <= 45; i++)
		{
			if(i <= 30)
			{
				popupUpgrade.itemRoot.GetComponent<Animation>()["SlotShop_Rotate"].speed += 1.5f;
			}
			else
			{
				popupUpgrade.itemRoot.GetComponent<Animation>()["SlotShop_Rotate"].speed -= 3.0f;
			}
			
			// The result is rolled at peak speed, so the result text plays while the item slows
			// down.
			if(i == 30)
			{
				// 결과 띄우기
				ResultUpgradeChance();
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// Cleared only after all 45 steps, so the popup stays locked for the whole animation.
		isUpgrade = false;
		
		// 승격 되었으면 주무기,보조무기 리스트 해당 아이템의 레벨 상승.
		if(upgradeItemType == 1)
		{
			// Rebuilds the popup's weapon panel with the level written by the roll.
			UpdateWeaponInfo();
			
			RefWeapon refWeapon = Singleton<DBTableManager>.Instance.refWeapon[upgradeIdx];
			// The side info panel is rewritten only when it shows the upgraded item.
			int techLevel = GetItemLevel(upgradeIdx);
			
			if(upgradeIdx == curSelectIdx)
			{
				if(techLevel <= 0)
				{
					infoWeapon.damage.text = refWeapon.damage.ToString();
				}
				else
				{
					infoWeapon.damage.text = refWeapon.lv[techLevel-1].ToString();
				}
			}
		}
		else if(upgradeItemType == 2)
		{
			UpdateDefenseInfo();
			
			RefDefense refDefense = Singleton<DBTableManager>.Instance.refDefense[upgradeIdx];
			int techLevel = GetItemLevel(upgradeIdx);
			
			if(upgradeIdx == curSelectIdx)
			{
				if(techLevel <= 0)
				{
					infoDefense.defense.text = refDefense.defense.ToString();
				}
				else
				{
					infoDefense.defense.text = refDefense.lv[techLevel-1].ToString();
				}
			}
		}
		else if(upgradeItemType == 3)
		{
			UpdateConsumeInfo();
			
			RefConsume refConsume = Singleton<DBTableManager>.Instance.refConsume[upgradeIdx];
			int techLevel = GetItemLevel(upgradeIdx);
			
			if(upgradeIdx == curSelectIdx)
			{
				if(techLevel <= 0)
				{
					infoConsume.refValue.text = refConsume.refValue.ToString();
				}
				else
				{
					infoConsume.refValue.text = refConsume.lv[techLevel-1].ToString();
				}
			}
		}

		// 튜토리얼 다음 액션.
		if(Singleton<DataManager>.Instance.startMode) TutorialManager.Instance.Show(48);
	}
	
	/// <summary>
	/// Level of the item currently in the upgrade popup.
	/// </summary>
	private byte GetItemLevel()
	{
		return GetItemLevel(upgradeIdx);
	}
	
	/// <summary>
	/// Looks up the saved level by partType and one-based slotNum; slotNum 3 reads element 2.
	/// Primary weapons go one step deeper through weaponClass. The part enums are compared in
	/// order, so the first branch whose value equals partType wins. A partType or weaponClass
	/// matching no branch returns 0.
	/// </summary>
	private byte GetItemLevel(int idx)
	{
		byte techLevel = 0;
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
		
		int partType = defineItem.partType;
		int idx_slot = defineItem.slotNum - 1;
		
		if(partType == (byte)EPrimaryMelee.Primary)
		{
			byte weaponClass = defineItem.weaponClass;
			
			if(weaponClass == 2)
			{
				techLevel = Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun[idx_slot].level;
			}
			else if(weaponClass == 3)
			{
				techLevel = Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun[idx_slot].level;
			}
			else if(weaponClass == 4)
			{
				techLevel = Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle[idx_slot].level;
			}
			else if(weaponClass == 5)
			{
				techLevel = Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun[idx_slot].level;
			}
			else if(weaponClass == 6)
			{
				techLevel = Singleton<DataManager>.Instance.gameData.userInventory.primary.special[idx_slot].level;
			}
		}
		else if(partType == (byte)EPrimaryMelee.Secondary)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.secondary[idx_slot].level;
		}
		else if(partType == (byte)EPrimaryMelee.Melee)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.melee[idx_slot].level;
		}
		else if(partType == (byte)EDefensePart.Head)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.head[idx_slot].level;
		}
		else if(partType == (byte)EDefensePart.Face)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.face[idx_slot].level;
		}
		else if(partType == (byte)EDefensePart.Back)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.back[idx_slot].level;
		}
		else if(partType == (byte)EDefensePart.Foot)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.foot[idx_slot].level;
		}
		else if(partType == (byte)EConsumePart.Bomb)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.bomb[idx_slot].level;
		}
		else if(partType == (byte)EConsumePart.Medical)
		{
			techLevel = Singleton<DataManager>.Instance.gameData.userInventory.medical[idx_slot].level;
		}
		
		return techLevel;
	}
	
	/// <summary>
	/// Returns the success percentage in x and the degrade percentage in y for a scroll type and
	/// the item's current level. Level 0 uses up1 and dw1, and so on up to level 9, which uses up10
	/// and dw10. Any other level returns (0, 0).
	/// </summary>
	private Vector2 GetItemChance(byte scrollType, byte itemLevel)
	{
		// The scroll type, 1 or 2, is used directly as the refScroll key.
		RefScroll refScroll = Singleton<DBTableManager>.Instance.refScroll[scrollType];
		Vector2 chance = Vector2.zero;
		
		if(itemLevel == 0)
		{
			chance.x = (byte)refScroll.up1;
			chance.y = (byte)refScroll.dw1;
		}
		else if(itemLevel == 1)
		{
			chance.x = (byte)refScroll.up2;
			chance.y = (byte)refScroll.dw2;
		}
		else if(itemLevel == 2)
		{
			chance.x = (byte)refScroll.up3;
			chance.y = (byte)refScroll.dw3;
		}
		else if(itemLevel == 3)
		{
			chance.x = (byte)refScroll.up4;
			chance.y = (byte)refScroll.dw4;
		}
		else if(itemLevel == 4)
		{
			chance.x = (byte)refScroll.up5;
			chance.y = (byte)refScroll.dw5;
		}
		else if(itemLevel == 5)
		{
			chance.x = (byte)refScroll.up6;
			chance.y = (byte)refScroll.dw6;
		}
		else if(itemLevel == 6)
		{
			chance.x = (byte)refScroll.up7;
			chance.y = (byte)refScroll.dw7;
		}
		else if(itemLevel == 7)
		{
			chance.x = (byte)refScroll.up8;
			chance.y = (byte)refScroll.dw8;
		}
		else if(itemLevel == 8)
		{
			chance.x = (byte)refScroll.up9;
			chance.y = (byte)refScroll.dw9;
		}
		else if(itemLevel == 9)
		{
			chance.x = (byte)refScroll.up10;
			chance.y = (byte)refScroll.dw10;
		}
		
		return chance;
	}
	
	/// <summary>
	/// Adds levelUp (1, 0 or −1) to the saved level of upgradeIdx, found the same way as in
	/// GetItemLevel, then saves. −1 cast to byte is 255, and a byte sum wraps, so it lowers the
	/// level by one: 4 + 255 = 259 wraps to 3.
	/// </summary>
	private void SetItemLevel(int levelUp)
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[upgradeIdx];
		
		int partType = defineItem.partType;
		int idx_slot = defineItem.slotNum - 1;
		
		if(partType == (byte)EPrimaryMelee.Primary)
		{
			byte weaponClass = defineItem.weaponClass;
			
			if(weaponClass == 2)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.primary.shotgun[idx_slot].level += (byte)levelUp;
			}
			else if(weaponClass == 3)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.primary.subMachinegun[idx_slot].level += (byte)levelUp;
			}
			else if(weaponClass == 4)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.primary.rifle[idx_slot].level += (byte)levelUp;
			}
			else if(weaponClass == 5)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.primary.machinegun[idx_slot].level += (byte)levelUp;
			}
			else if(weaponClass == 6)
			{
				Singleton<DataManager>.Instance.gameData.userInventory.primary.special[idx_slot].level += (byte)levelUp;
			}
		}
		else if(partType == (byte)EPrimaryMelee.Secondary)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.secondary[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EPrimaryMelee.Melee)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.melee[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EDefensePart.Head)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.head[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EDefensePart.Face)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.face[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EDefensePart.Back)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.back[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EDefensePart.Foot)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.foot[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EConsumePart.Bomb)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.bomb[idx_slot].level += (byte)levelUp;
		}
		else if(partType == (byte)EConsumePart.Medical)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.medical[idx_slot].level += (byte)levelUp;
		}
		
		// Saves even when levelUp is 0, so a failed roll also writes the data.
		Singleton<DataManager>.Instance.SaveData();
	}
	
	// 강화 결과 처리.
	private void ResultUpgradeChance()
	{
		// 이벤트 텍스트 초기화.
		popupUpgrade.resultSuccess.enabled = false;
		popupUpgrade.resultFailed.enabled = false;
		popupUpgrade.resultDegrade.enabled = false;
		
		// 강화 정보 획득.
		byte itemLevel = GetItemLevel();
		// The chances come from the level before the roll, so a level-4 item uses up5 and dw5.
		Vector2 chance = GetItemChance(upgradeScrollType, itemLevel);
		
		byte successChance = (byte)chance.x;
		// Random.Range(1, 101) gives 1 to 100 inclusive, so a successChance of 30 succeeds on
		// rolls 1 to 30, which is a 30% chance.
		byte degradeChance = (byte)chance.y;
		
		// 강화 결과.
		int outcome = Random.Range(1, 101);
		
		// 성공 확률.
		if(1 <= outcome && outcome <= successChance)
		{
			popupUpgrade.resultSuccess.enabled = true;
			
			// 강화 & 업데이트.
			SetItemLevel(1);
			// The row label is written from the pre-roll level plus one, so +4 becomes +5.
			UpdateItemTransform(upgradeIdxTransform, itemLevel + 1);
			audio.PlayOneShot(popupUpgrade.successSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		}
		else
		{
			// A fresh roll decides degradation among failed attempts, so the overall degrade
			// chance is (100 − success)% × degrade%: 70% × 20% = 14%. Blessed scrolls (type 2)
			// never degrade, and a degrade roll then counts as a plain failure.
			outcome = Random.Range(1, 101);
			
			// 감소 확률.
			if(1 <= outcome && outcome <= degradeChance && upgradeScrollType != 2)
			{
				popupUpgrade.resultDegrade.enabled = true;
				
				// 등급 하락 & 업데이트.
				SetItemLevel(-1);
				UpdateItemTransform(upgradeIdxTransform, itemLevel - 1);
				audio.PlayOneShot(popupUpgrade.degradeSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
			}
			// 실패 확률.
			else
			{
				popupUpgrade.resultFailed.enabled = true;
				
				// 업그레이드 실패, 아무일도 일어나지 않음. &
				SetItemLevel(0);
				// The row is rewritten with the unchanged level.
				UpdateItemTransform(upgradeIdxTransform, itemLevel);
				audio.PlayOneShot(popupUpgrade.failedSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
			}
		}
		
		// Plays the result text animation for whichever result label was enabled above.
		popupUpgrade.eventText.Play();
	}
	
	/// <summary>
	/// Rewrites a row's +N label and colours both of its labels for the given level. It changes
	/// only the display, not the saved data.
	/// </summary>
	private void UpdateItemTransform(Transform target, int techLevel)
	{
		UILabel techLevelLabel = target.FindChild("Label_techLevel").GetComponent<UILabel>();
		techLevelLabel.text = "+" + techLevel;
		techLevelLabel.color = InitNameColor(techLevel);

		UILabel objName = target.FindChild("Label_objName").GetComponent<UILabel>();
		objName.color = InitNameColor(techLevel);
	}
	
	#endregion

	/// <summary>
	/// Moves the mount for one part to itemcode. It un-highlights the row of the previously mounted
	/// index, stores itemcode through the ref into the mount info, highlights the new row and plays
	/// the mount sound. A row that is not in the current list, such as an item from another tab, is
	/// skipped by the null checks.
	/// </summary>
	private void ChangeMountItem(int itemcode, ref int part)
	{
		string idx = part.ToString();
		// Rows are found by name, which is the item index as text.
		GameObject obj = itemList.Find(item => item.name == idx);
		if(obj != null)
		{
			obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_bar";
		}
		
		// Writes straight into the DataManager field passed by ref; saving is left to
		// UpdateItemInfo.
		part = itemcode;

		idx = part.ToString();
		obj = itemList.Find(item => item.name == idx);
		if(obj != null)
		{
			obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_overay";
		}

        // Play item mount/un mount sound.
        audio.PlayOneShot(itemSoundClip.soundMount, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}

	/// <summary>
	/// Weapons and skins only hide the info panel here; they stay mounted and highlighted. Defense
	/// and consume parts are set to 0, meaning "nothing mounted", and their slot is redrawn.
	/// </summary>
	private void UnMountItem(int itemcode)
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[itemcode];
		
		if(defineItem.itemType == (byte)EItemType.Weapon)
		{
			ChangeItemInformation();
			// A weapon stays mounted, so its row stays highlighted and nothing is saved.
			return;
		}
		else if(defineItem.itemType == (byte)EItemType.Defense)
		{
			if(defineItem.partType == (byte)EDefensePart.Head)
			{
				// 0 marks the part as empty, and UpdateMountInfo then removes the model without
				// placing another.
				Singleton<DataManager>.Instance.gameData.userMountInfo.head = 0;
				UpdateMountInfo(UpdateMountType.Head);
			}
			else if(defineItem.partType == (byte)EDefensePart.Face)
			{
				Singleton<DataManager>.Instance.gameData.userMountInfo.face = 0;
				UpdateMountInfo(UpdateMountType.Face);
			}
			else if(defineItem.partType == (byte)EDefensePart.Back)
			{
				Singleton<DataManager>.Instance.gameData.userMountInfo.back = 0;
				UpdateMountInfo(UpdateMountType.Back);
			}
			else if(defineItem.partType == (byte)EDefensePart.Foot)
			{
				Singleton<DataManager>.Instance.gameData.userMountInfo.foot = 0;
				UpdateMountInfo(UpdateMountType.Foot);
			}
			// Called with no panel, so every info panel is hidden.
			ChangeItemInformation();
		}
		else if(defineItem.itemType == (byte)EItemType.CharacterSkin)
		{
			// 캐릭터 스킨은 장착 해제 process가 없음.
			ChangeItemInformation();
			return;
		}
		else if(defineItem.itemType == (byte)EItemType.Consume)
		{
			if(defineItem.partType == (byte)EConsumePart.Bomb)
			{
				// Bombs sit in consume slot 0 and medical kits in slot 1, the same slots
				// UpdateItemInfo mounts into.
				Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] = 0;
				UpdateMountInfo(UpdateMountType.ConsumeBomb);
			}
			else if(defineItem.partType == (byte)EConsumePart.Medical)
			{
				Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1] = 0;
				UpdateMountInfo(UpdateMountType.ConsumeMedical);
			}
			ChangeItemInformation();
		}
		
		// Weapons and skins returned above. For every other item the row loses its highlight, the
		// data is saved and the unmount sound plays.
		string idx = itemcode.ToString();
		GameObject obj = itemList.Find(item => item.name == idx);
		if(obj != null)
		{
			obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn3_bar";
		}
		
		Singleton<DataManager>.Instance.SaveData();

        // Play item mount/un mount sound.
        audio.PlayOneShot(itemSoundClip.soundUnMount, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}
	
	/// <summary>
	/// Mounts the item at idx into its part, refreshes the mounted model or icon, shows the info
	/// panel for its type and fills it, then saves. Stat values follow the level: level 0 shows the
	/// base value and level N shows lv[N − 1], so level 2 reads lv[1].
	/// </summary>
	private void UpdateItemInfo(int idx)
	{
		DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[idx];
		
		if(defineItem.itemType == (byte)EItemType.Weapon)
		{
			if(defineItem.partType == (byte)EPrimaryMelee.Primary) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.primary);
				UpdateMountInfo(UpdateMountType.Primary);
			}
			else if(defineItem.partType == (byte)EPrimaryMelee.Secondary) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.secondary);
				UpdateMountInfo(UpdateMountType.Secondary);
			}
			else if(defineItem.partType == (byte)EPrimaryMelee.Melee) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.melee);
				UpdateMountInfo(UpdateMountType.Melee);
			}
			// ChangeItemInformation reads curSelectIdx to decide whether to hide the ammo line for
			// melee, so curSelectIdx must already equal idx. OnSelectItem sets it before calling
			// here.
			ChangeItemInformation(infoWeapon.obj);
			
			RefWeapon refWeapon = Singleton<DBTableManager>.Instance.refWeapon[idx];
			int techLevel = GetItemLevel(idx);
			
			if(techLevel <= 0)
			{
				infoWeapon.damage.text = refWeapon.damage.ToString();
			}
			else
			{
				infoWeapon.damage.text = refWeapon.lv[techLevel-1].ToString();
			}
			
			// Same scaling as the popup: each raw stat is divided by its maximum constant to give
			// a slider value.
			infoWeapon.range.value = refWeapon.distance / RANGE;
			infoWeapon.attackPerSec.value = refWeapon.attackPerSec / ATTACKPERSEC;
			infoWeapon.ammo.value = refWeapon.bulletPerClip / AMMO;
		}
		else if(defineItem.itemType == (byte)EItemType.Defense)
		{
			if(defineItem.partType == (byte)EDefensePart.Head) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.head);
				UpdateMountInfo(UpdateMountType.Head);
			}
			else if(defineItem.partType == (byte)EDefensePart.Face) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.face);
				UpdateMountInfo(UpdateMountType.Face);
			}
			else if(defineItem.partType == (byte)EDefensePart.Back) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.back);
				UpdateMountInfo(UpdateMountType.Back);
			}
			else if(defineItem.partType == (byte)EDefensePart.Foot) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.foot);
				UpdateMountInfo(UpdateMountType.Foot);
			}
			ChangeItemInformation(infoDefense.obj);
			
			RefDefense refDefense = Singleton<DBTableManager>.Instance.refDefense[idx];
			int techLevel = GetItemLevel(idx);
			
			if(techLevel <= 0)
			{
				infoDefense.defense.text = refDefense.defense.ToString();
			}
			else
			{
				infoDefense.defense.text = refDefense.lv[techLevel-1].ToString();
			}
		}
		else if(defineItem.itemType == (byte)EItemType.CharacterSkin)
		{
			// Skins have no part check; the skin field always takes the new index.
			ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.skin);
			UpdateMountInfo(UpdateMountType.Skin);
			ChangeItemInformation(infoSkin.obj);
			
			RefSkin refSkin = Singleton<DBTableManager>.Instance.refSkin[idx];
			infoSkin.health.text = refSkin.health.ToString();
			infoSkin.message.key = defineItem.objName;
			infoSkin.message.value = Localization.Get(defineItem.objName);
		}
		else if(defineItem.itemType == (byte)EItemType.Consume)
		{
			if(defineItem.partType == (byte)EConsumePart.Bomb) 
			{
				// Passing consume[0] by ref lets ChangeMountItem write the array element directly.
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0]);
				UpdateMountInfo(UpdateMountType.ConsumeBomb);
			}
			else if(defineItem.partType == (byte)EConsumePart.Medical) 
			{
				ChangeMountItem(idx, ref Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1]);
				UpdateMountInfo(UpdateMountType.ConsumeMedical);
			}
			ChangeItemInformation(infoConsume.obj);
			
			RefConsume refConsume = Singleton<DBTableManager>.Instance.refConsume[idx];
			
			if(defineItem.partType == (byte)EConsumePart.Bomb)
			{
				infoConsume.refKey.key = "Damage";
				infoConsume.refKey.value = Localization.Get("Damage");
			}
			else if(defineItem.partType == (byte)EConsumePart.Medical)
			{
				infoConsume.refKey.key = "HealHP";
				infoConsume.refKey.value = Localization.Get("HealHP");
			}
			
			int techLevel = GetItemLevel(idx);
			
			if(techLevel <= 0)
			{
				infoConsume.refValue.text = refConsume.refValue.ToString();
			}
			else
			{
				infoConsume.refValue.text = refConsume.lv[techLevel-1].ToString();
			}
			
			infoConsume.desc.key = defineItem.objName;
			infoConsume.desc.value = Localization.Get(defineItem.objName);
		}
		
		Singleton<DataManager>.Instance.SaveData();
	}
	
	/// <summary>
	/// Rebuilds the mounted display from the indices in userMountInfo, where 0 means empty, for one
	/// part or for all parts with All. Model parts destroy the first child of their anchor and then
	/// instantiate the prefab from Resources; icon parts set or clear a UITexture. For example,
	/// Head with head = 0 removes the head model and creates nothing.
	/// </summary>
	public void UpdateMountInfo(UpdateMountType type)
	{
		// 주 무기.
		if(type == UpdateMountType.All || type == UpdateMountType.Primary)
		{
			// 장착된 슬롯에 자식 오브젝트가 있다면 모두 제거해 줌.
			if(slotPrimary.childCount != 0)
			{
				// Destroy takes effect at frame end and only the first child is removed, so each
				// anchor holds at most one model at a time.
				Destroy(slotPrimary.GetChild(0).gameObject);
			}
			
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.primary != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.primary];
				
				sb.Append("Weapon/Primary/");
				sb.Append(defineItem.objName);
				// The prefab path is Weapon/Primary/ plus objName, loaded from Resources before it
				// is instantiated.
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotPrimary;
				InitTransform(instance.transform); // 초기화.

				// 장착한 아이템 리스트의 아이콘 텍스쳐 변경.
				sb.Append("icon/Weapon/Primary/icon_");
				sb.Append(defineItem.objName);
				mountTexturePrimary.mainTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				mountTexturePrimary.mainTexture = null;// Initialize main texture.
			}
		}
		
		// 보조 무기.
		if(type == UpdateMountType.All || type == UpdateMountType.Secondary)
		{
			if(slotSecondary.childCount != 0)
			{
				Destroy(slotSecondary.GetChild(0).gameObject);
			}
			
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.secondary != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.secondary];
				
				sb.Append("Weapon/Secondary/");
				sb.Append(defineItem.objName);
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotSecondary;
				InitTransform(instance.transform);

				sb.Append("icon/Weapon/Secondary/icon_");
				sb.Append(defineItem.objName);
				mountTextureSecaondary.mainTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				mountTextureSecaondary.mainTexture = null;
			}
		}
		
		// 근접 무기.
		if(type == UpdateMountType.All || type == UpdateMountType.Melee)
		{
			// Melee has no model anchor here, only the mounted icon.
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.melee != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.melee];
				
				sb.Append("icon/Weapon/Melee/icon_");
				sb.Append(defineItem.objName);
				mountTextureMelee.mainTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				mountTextureMelee.mainTexture = null;
			}
		}
		
		// 머리.
		if(type == UpdateMountType.All || type == UpdateMountType.Head)
		{
			if(slotHead.childCount != 0)
			{
				Destroy(slotHead.GetChild(0).gameObject);
			}
			
			// Head, face and back have no icon. With index 0 the old model is removed and nothing
			// replaces it.
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.head != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.head];
				
				sb.Append("Defense/Head/");
				sb.Append(defineItem.objName);
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotHead;
				InitTransform(instance.transform);
			}
		}
		
		// 얼굴.
		if(type == UpdateMountType.All || type == UpdateMountType.Face)
		{
			if(slotFace.childCount != 0)
			{
				Destroy(slotFace.GetChild(0).gameObject);
			}
			
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.face != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.face];
				
				sb.Append("Defense/Face/");
				sb.Append(defineItem.objName);
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotFace;
				InitTransform(instance.transform);
			}
		}
		
		// 등.
		if(type == UpdateMountType.All || type == UpdateMountType.Back)
		{
			if(slotBack.childCount != 0)
			{
				Destroy(slotBack.GetChild(0).gameObject);
			}
			
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.back != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.back];
				
				sb.Append("Defense/Back/");
				sb.Append(defineItem.objName);
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotBack;
				InitTransform(instance.transform);
			}
		}
		
		// 장화.
		if(type == UpdateMountType.All || type == UpdateMountType.Foot)
		{
			// Both foot anchors are cleared first, because each one holds a copy of the model.
			for(int i = 0; i < 2; i++)
			{
				if(slotFoot[i].childCount != 0)
				{
					Destroy(slotFoot[i].GetChild(0).gameObject);
				}
			}
			
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.foot != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.foot];
				
				sb.Append("Defense/Foot/");
				sb.Append(defineItem.objName);
				GameObject instance = Instantiate(Resources.Load<GameObject>(sb.ToString()));
				sb.Length = 0;
				instance.transform.parent = slotFoot[0];
				InitTransform(instance.transform);

				// Clones the instance just placed under slotFoot[0], so the second foot model is a
				// copy of the first.
				instance = Instantiate(instance);
				instance.transform.parent = slotFoot[1];
				InitTransform(instance.transform);
			}
		}
		
		// 스킨.
		if(type == UpdateMountType.All || type == UpdateMountType.Skin)
		{
			// With skin index 0 the material keeps its current texture, because a skin is never
			// unmounted.
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.skin != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.skin];
				
				sb.Append("Skin/");
				sb.Append(defineItem.objName);
				Texture skinTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
				characterSkin.mainTexture = skinTexture; // 재질의 mainTexture를 스킨으로 변경.
			}
		}
		
		// 소모품 사이드는 없음.
		if(type == UpdateMountType.All || type == UpdateMountType.ConsumeBomb)
		{
			// The bomb sits in consume[0] and is shown in mountTextureConsume1; the medical kit in
			// consume[1] uses mountTextureConsume2.
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0]];
				
				sb.Append("icon/Consume/Bomb/icon_");
				sb.Append(defineItem.objName);
				mountTextureConsume1.mainTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				mountTextureConsume1.mainTexture = null;// Initialize main texture.
			}
		}
		
		if(type == UpdateMountType.All || type == UpdateMountType.ConsumeMedical)
		{
			if(Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1] != 0)
			{
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[Singleton<DataManager>.Instance.gameData.userMountInfo.consume[1]];
				
				sb.Append("icon/Consume/Medical/icon_");
				sb.Append(defineItem.objName);
				mountTextureConsume2.mainTexture = Resources.Load<Texture>(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				mountTextureConsume2.mainTexture = null;// Initialize main texture.
			}
		}
	}
	
	/// <summary>
	/// Hides all four info panels, then shows the given one if there is one; with no argument every
	/// panel stays hidden.
	/// </summary>
	private void ChangeItemInformation(GameObject show = null)
	{
		infoWeapon.obj.SetActive(false);
		infoDefense.obj.SetActive(false);
		infoSkin.obj.SetActive(false);
        infoConsume.obj.SetActive(false);
		
		// The bool conversion of a UnityEngine.Object is false for null and for destroyed objects.
		if(show)
		{
			show.SetActive(true);
			
			// 근접무기일 경우 탄창 정보 비가시화 처리.
			if(show == infoWeapon.obj)
			{
				// Whether the weapon is melee is decided from curSelectIdx, not from the panel
				// argument.
				DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[curSelectIdx];
				if(defineItem.partType == (byte)EPrimaryMelee.Melee)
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

	/// <summary>
	/// Setting transform.parent keeps the world position, so this reset is needed to put models and
	/// rows at their parent's origin, unrotated and at unit scale.
	/// </summary>
	private void InitTransform(Transform target)
	{
		target.localPosition = Vector3.zero;
		target.localEulerAngles = Vector3.zero;
		target.localScale = Vector3.one;
	}

	/// <summary>
	/// Serializable, so the Inspector shows these groups as nested fields on the manager.
	/// </summary>
	[System.Serializable]
	public class InfoWeapon
	{
		/// <summary>
		/// Root of the side panel that ChangeItemInformation shows and hides.
		/// </summary>
		public GameObject obj;
		public UILabel damage;
		public UISlider range;
		public UISlider attackPerSec;
		public UISlider ammo;
		public UILabel labelAmmo;
	}
	
	[System.Serializable]
	public class InfoDefense
	{
		public GameObject obj;
		public UILabel defense;
		public UILabel[] addStats;
	}
	
	[System.Serializable]
	public class InfoSkin
	{
		public GameObject obj;
		public UILabel health;
		public UILocalize message;
	}
	
	[System.Serializable]
	public class InfoConsume
	{
		public GameObject obj;
		public UILocalize refKey;
		public UILabel refValue;
		public UILocalize desc;
	}

	/// <summary>
	/// Groups the upgrade popup's references; obj lists everything that is shown and hidden
	/// together.
	/// </summary>
	[System.Serializable]
	public class PopupUpgrade
	{
		public GameObject[] obj;
		public Transform itemRoot;
		/// <summary>
		/// The current preview model, destroyed and replaced on each ShowUpgradePopup.
		/// </summary>
		public GameObject curUpgradeObj;
		public UIButton scrollBtn1; // Upgrade scroll in both popup.
		public Animation scrollAnim1;
		public UILabel scrollAmount1;
		public UIButton scrollBtn2; // Blessed upgrade scroll in both popup.
		public Animation scrollAnim2;
		public UILabel scrollAmount2;
		public UILocalize scrollDesc;
		/// <summary>
		/// Result labels: all three are disabled at the start of each roll, and exactly one is
		/// enabled again.
		/// </summary>
		public UILabel resultSuccess;
		public UILabel resultFailed;
		public UILabel resultDegrade;
		public Animation eventText;
        public AudioClip upgradeSound;
        public AudioClip successSound;
        public AudioClip failedSound;
        public AudioClip degradeSound;
	}
	
	[System.Serializable]
	public class PopupWeaponInfo
	{
		public GameObject obj;
		public UILabel objName;
		public UILabel damage;
		public UISlider range;
		public UISlider attackPerSec;
		public UISlider ammo;
		public GameObject nextInfo;
		public UILabel nextDamage;
	}
	
	[System.Serializable]
	public class PopupDefenseInfo
	{
		public GameObject obj;
		public UILabel objName;
		public UILabel defense;
		public GameObject nextInfo;
		public UILabel nextDefense;
		/// <summary>
		/// Four labels, matching the four stat lines UpdateDefenseInfo writes.
		/// </summary>
		public UILabel[] addStat = new UILabel[4];
	}
	
	[System.Serializable]
	public class PopupConsumeInfo
	{
		public GameObject obj;
		public UILabel objName;
		public UILocalize refKey;
		public UILabel refValue;
		public UILocalize desc;
		public GameObject nextInfo;
		public UILabel nextRefValue;
	}
	
	/// <summary>
	/// Five colours, one per level band in InitNameColor; Infrequent covers levels 3 and 4.
	/// </summary>
	[System.Serializable]
	public class ItemNameColor
	{
		public Color common;
		public Color Infrequent;
		public Color rare;
		public Color unique;
		public Color legendary;
	}

	/// <summary>
	/// Clips played by ChangeMountItem and UnMountItem at the user's SFX volume.
	/// </summary>
	[System.Serializable]
	public class ItemSoundClip
	{
		public AudioClip soundMount;
		public AudioClip soundUnMount;
	}
}
