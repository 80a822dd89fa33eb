/*
 * Runs a scripted tutorial as a numbered sequence of steps held in curIdx. Show(idx) records the
 * step, has HelperMessage and HelperObject display that step's message and pointer, then calls
 * OperationControl to unlock the matching controls. Done() finishes the current step, usually by
 * hiding both helpers and calling Show for the next one. Done is reached from outside callers,
 * from Update polling during steps 5, 8, 17 and 18, and from UserProfileManager once a name is
 * entered. DontDestroyOnLoad keeps the object alive, so steps 20–49, which look up MainManager,
 * shop and inventory objects, can run after step 19 leaves the Photon room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake and cleared at step 49 or by Clear; TutorialSender and
	/// UserProfileManager reach the manager through it.
	/// </summary>
	public static TutorialManager Instance;

	public HelperMessage helperMessage;
	public HelperObject helperObject;

	/// <summary>
	/// Hidden in Start and switched on at step 15; Done's step 16 then gathers every Monster it can
	/// find.
	/// </summary>
	public GameObject spawnZone;

	public Transform dropItemPos;
	/// <summary>
	/// Set when step 17 completes; step 18 waits for this object to be destroyed.
	/// </summary>
	public GameObject dropItem;


	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		// Gives the player a tutorial loadout: consume slot 0 gets 42010001 and bomb slot 0 gets
		// 255, the same count step 17 writes into swapConsume limitCount. Steps 19 and 20 set both
		// back to 0.
		Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] = 42010001;
		Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount = 255;
	}


	/// <summary>
	/// Cached on the first run of step 20; step 22 uses it without a null check, so step 22 depends
	/// on step 20 having run in this object's lifetime.
	/// </summary>
	MainManager mainManager;

	/// <summary>
	/// Turned off in Start and at step 20, and turned on again by UserProfileManager.SetUserName
	/// and by step 22.
	/// </summary>
	public GameObject mainNoTouchCollider;

	/// <summary>
	/// Runs as a coroutine: the one-frame yield delays step 0, and the GameManager UI changes
	/// OperationControl makes for it, until after the other scene objects' Start has run.
	/// </summary>
	IEnumerator Start()
	{
		spawnZone.SetActive(false);
		mainNoTouchCollider.SetActive(false);

		yield return null;
		
		Show(0);
	}

	/// <summary>
	/// Stays -1 until Start shows step 0; Update, Done and OperationControl all switch on this
	/// value.
	/// </summary>
	int curIdx = -1;

	/// <summary>
	/// Targets whose deaths end the combat steps: one at step 5, two at step 8, eight at step 17.
	/// It is cleared at steps 6 and 15, so each phase indexes its own monsters from 0.
	/// </summary>
	public List<Monster> monsters = new List<Monster>();

	/// <summary>
	/// Index 0 is switched off once the first monster is gone at step 6, and index 1 once the wave
	/// is cleared at step 17.
	/// </summary>
	public GameObject[] colliderWall = new GameObject[2];

	/// <summary>
	/// Polls Done every frame during the steps that end on a world condition rather than a tap:
	/// monster deaths at 5, 8 and 17, and the drop item being destroyed at 18. Done's cases for
	/// these steps advance only once their condition holds.
	/// </summary>
	void Update()
	{
		switch(curIdx)
		{
			case 5:
				Done();
				break;

			case 8:
				Done();
				break;

			case 17:
				Done();
				break;

			case 18:
				Done();
				break;
		}
	}

	/// <summary>
	/// Drops the singleton and the object; unlike step 49, it leaves startMode and the saved data
	/// untouched.
	/// </summary>
	void Clear()
	{
		Instance = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// Delayed variant. The coroutine runs on this component, so destroying the object before the
	/// wait ends means the step is never shown.
	/// </summary>
	void Show(int idx, float delay)
	{
		StartCoroutine(ShowCoroutine(idx, delay));
	}

	IEnumerator ShowCoroutine(int idx, float delay)
	{
		yield return new WaitForSeconds(delay);

		Show(idx);
	}

	/// <summary>
	/// Only sets state and UI and never checks that idx follows the current step, so any caller can
	/// jump the sequence. An index with no case still updates curIdx and runs OperationControl.
	/// </summary>
	public void Show(int idx)
	{
		curIdx = idx;

		switch(idx)
		{
			case 0:
				helperMessage.Show("Tuto_Desc_1", 2f);
				break;
			
			case 1:
				helperMessage.Show("Tuto_Desc_2", 0f);
				helperObject.Show(1, 0f);
				break;

			case 2:
				helperMessage.Show("Tuto_Desc_3", 0f);
				helperObject.Show(2, 0f);
				break;

			case 3:
				helperMessage.Show("Tuto_Desc_4", 3f);
				break;


			// ============
			// 근접무기 사용법
			// ============

			case 4:
				helperMessage.Show("Tuto_Desc_5", 2f);
				break;

			case 5:
				helperMessage.Show("Tuto_Desc_6", 0f);
				helperObject.Show(3, 0f);
				break;

			case 6:
				helperMessage.Show("Tuto_Desc_7", 1.5f);
				break;

			// ============
			// 보조무기 사용법
			// ============

			case 7:

				helperMessage.Show("Tuto_Desc_8", 0f);
				helperObject.Show(4, 0f);
				break;


			case 8:
				helperMessage.Show("Tuto_Desc_9", 1.5f);
				helperObject.Show(3, 1.5f);
				break;


			case 9:
				helperMessage.Show("Tuto_Desc_10", 0f);
				helperObject.Show(5, 0f);
				break;

			case 10:
				helperMessage.Show("Tuto_Desc_11", 0f);
				helperObject.Show(6, 0f);
				break;
	
			case 11:
				helperMessage.Show("Tuto_Desc_12", 2f);
				break;

			case 12:
				helperMessage.Show("Tuto_Desc_13", 0f);
				helperObject.Show(7, 0f);
				break;

			// 폭탄류 소모품 사용법

			case 13:
				helperMessage.Show("Tuto_Desc_14", 0f);
				helperObject.Show(8, 0f);
				break;


			case 14:
				helperMessage.Show("Tuto_Desc_15", 0f);
				helperObject.Show(9, 0f);
				break;


			case 15:
				helperMessage.Show("Tuto_Desc_16", 2f);
				break;


			case 16:
				helperMessage.Show("Tuto_Desc_17", 3f);
				break;


			case 17:
				helperMessage.Show("Tuto_Desc_18", 0f);
				helperObject.Show(10, 0f);
				break;


			case 18:
				helperMessage.Show("Tuto_Desc_19", 1.5f);
				break;


			case 19:
				helperMessage.Show("Tuto_Desc_20", 3f);
				break;


			case 20:

				// Looked up at this step rather than in Awake; the cached reference is reused by
				// step 22.
				if(mainManager == null)
				{
					mainManager = FindObjectOfType<MainManager>();
				}

				// Opens the name panel; UserProfileManager.SetUserName closes it and calls Done to
				// leave this step.
				mainManager.userProfileManager.panelCreateUserName.panel.SetActive(true);
				mainNoTouchCollider.SetActive(false);
				break;


			case 21:
				helperMessage.Show("Tuto_Desc_21", 2f);
				break;


			case 22:
				helperMessage.Show("Tuto_Desc_22", 2f);
				mainNoTouchCollider.SetActive(true);
				break;



			case 23:
				helperMessage.Show("Tuto_Desc_23", 2f);
				break;

			case 24:
				helperMessage.Show("Tuto_Desc_24", 2f);
				break;

			case 25:
				helperMessage.Show("Tuto_Desc_25", 0f);
				helperObject.Show(11, 0f);
				break;

			case 26:
				helperMessage.Show("Tuto_Desc_26", 0f);
				helperObject.Show(12, 0f);
				break;

			case 27:
				helperMessage.Show("Tuto_Desc_27", 2f);
				break;

			case 28:
				helperMessage.Show("Tuto_Desc_28", 2f);
				break;

			case 29:
				helperMessage.Show("Tuto_Desc_29", 0f);
				helperObject.Show(13, 0f);
				break;

			case 30:
				helperMessage.Show("Tuto_Desc_30", 2f);
				break;


			case 31:
				helperMessage.Show("Tuto_Desc_31", 2f);
				break;

			case 32:
				helperMessage.Show("Tuto_Desc_32", 0f);
				helperObject.Show(14, 0f);
				break;


			case 33:
				helperMessage.Show("Tuto_Desc_33", 0f);
				helperObject.Show(15, 0f);
				break;

			case 34:
				helperMessage.Show("Tuto_Desc_34", 0f);
				helperObject.Show(16, 0f);
				break;


			case 35:
				helperMessage.Show("Tuto_Desc_35", 2f);
				break;


			case 36:
				helperMessage.Show("Tuto_Desc_36", 2f);
				break;


			case 37:
				helperMessage.Show("Tuto_Desc_37", 0f);
				helperObject.Show(17, 0f);
				break;

			case 38:
				helperMessage.Show("Tuto_Desc_38", 0f);
				helperObject.Show(18, 0f);
				break;

			case 39:
				helperMessage.Show("Tuto_Desc_39", 0f);
				helperObject.Show(19, 0f);
				break;

			case 40:
				helperMessage.Show("Tuto_Desc_40", 2f);
				helperObject.Show(20, 2f);
				break;

			case 41:
				helperMessage.Show("Tuto_Desc_41", 0f);
				helperObject.Show(21, 0f);
				break;

			case 42:
				helperMessage.Show("Tuto_Desc_42", 0f);
				helperObject.Show(22, 0f);
				break;

			case 43:
				helperMessage.Show("Tuto_Desc_43", 2f);
				helperObject.Show(23, 2f);
				break;

			case 44:
				helperMessage.Show("Tuto_Desc_44", 2f);
				break;


			case 45:
				helperMessage.Show("Tuto_Desc_45", 0f);
				helperObject.Show(24, 0f);
				break;

			case 46:
				helperMessage.Show("Tuto_Desc_46", 0f);
				helperObject.Show(25, 0f);
				break;

			case 47:
				helperMessage.Show("Tuto_Desc_47", 0f);
				helperObject.Show(26, 0f);
				break;

			case 48:
				helperMessage.Show("Tuto_Desc_48", 2f);
				break;

			case 49:
				helperMessage.Show("Tuto_Desc_49", 2f);

				break;
			
		}

		// Runs after every Show, including unknown indices, so a step's control changes still
		// apply when its case only shows a message.
		OperationControl();
	}

	/// <summary>
	/// Ends curIdx and normally moves on through Show(next), which reassigns curIdx at once;
	/// anything after that Show in a case still belongs to the finished step. Show(4), Show(7),
	/// Show(11), Show(20) and Show(48) are never called in this class, so those steps start only
	/// from an outside Show call, such as TutorialSender's trigger.
	/// </summary>
	public void Done()
	{
		switch(curIdx)
		{
			case 0:
				Show(1);
				break;

			case 1:
				helperMessage.Hide();
				helperObject.Hide();

				Show(2);
				break;

			case 2:
				helperMessage.Hide();
				helperObject.Hide();

				Show(3);
				break;

			case 3:
				// Auto Done
				break;


			// ============
			// 근접무기 사용법
			// ============

			case 4:
				helperMessage.Hide();

				Show(5);

				// Show(5) has already set curIdx before the monster is added, but Update only
				// polls Done on the next frame, and by then monsters[0] exists. FindObjectOfType
				// returns one active Monster, or null if there is none.
				Singleton<GameManager>.Instance.controller.SetHandType(FPSController.HandType.Melee);
				monsters.Add( FindObjectOfType<Monster>() );
				break;

			case 5:
				// Until the monster is dead this case changes nothing, so Update keeps calling it.
				if(monsters[0].monsterState == Monster.MonsterState.Death)
				{
					helperMessage.Hide();
					helperObject.Hide();

					// GameObject.Find only returns active objects and returns null when none
					// matches, so an active object named Blood must exist here.
					GameObject.Find("Blood").SetActive(false);

					Show(6);
				}
				break;

			case 6:
				// Step 6 ends when its 1.5 s message closes and HelperMessage calls Done.
				Destroy(monsters[0].gameObject);
				colliderWall[0].SetActive(false);

				monsters.Clear();
				break;

			// ============
			// 보조무기 사용법
			// ============

			case 7:
				helperMessage.Hide();
				helperObject.Hide();

				Show(8);

				// Every Monster in the scene is collected, but step 8 reads only the first two.
				Singleton<GameManager>.Instance.controller.SetHandType(FPSController.HandType.Secondary);

				Monster[] tempMonsters = FindObjectsOfType<Monster>();
				for(int i=0;i<tempMonsters.Length;i++)
				{
					monsters.Add(tempMonsters[i]);
				}

				Singleton<GameManager>.Instance.UpdateBulletInfo();
				break;

			case 8:
				// Needs at least two entries; with fewer, the indexing throws.
				if(monsters[0].monsterState == Monster.MonsterState.Death && monsters[1].monsterState == Monster.MonsterState.Death)
				{
					Show(9);
				}
				break;


			case 9:
				helperMessage.Hide();
				helperObject.Hide();

				// Step 10 follows two seconds later through the coroutine, while the reload flag
				// is set right away.
				Show(10, 2f);
				Singleton<GameManager>.Instance.controller.FPSTouch.WindowReloadBtnPressed = true;
				break;


			// Only hides the helpers; step 11 must be started from outside.
			case 10:
				helperMessage.Hide();
				helperObject.Hide();
				break;


			case 11:
				Show(12);
				break;


			// ============
			// 폭탄류 소모품 사용법
			// ============

			case 12:
				helperMessage.Hide();
				helperObject.Hide();

				Show(13);
				break;


			case 13:
				helperMessage.Hide();
				helperObject.Hide();

				Show(14);
				break;


			case 14:
				helperMessage.Hide();
				helperObject.Hide();

				Show(15);

				Singleton<GameManager>.Instance.GetComponent<OptionManager>().SetOptionAutoFire(true);
				break;


			case 15:
				helperMessage.Hide();
				helperObject.Hide();

				Show(16);

				// The spawn zone goes live, and the list is emptied before step 16 refills it from
				// FindObjectsOfType.
				spawnZone.SetActive(true);

				monsters.Clear();
				break;

			case 16:
				// Collects every Monster present when this step finishes; step 17 then expects at
				// least eight.
				Monster[] waveMonsters = FindObjectsOfType<Monster>();
				for(int i=0;i<waveMonsters.Length;i++)
				{
					monsters.Add(waveMonsters[i]);
				}

				Show(17);
				break;


			case 17:
				// Checks exactly indices 0–7: extra monsters are ignored, and fewer than eight
				// makes the indexing throw.
				if(monsters[0].monsterState == Monster.MonsterState.Death && monsters[1].monsterState == Monster.MonsterState.Death&&
				   monsters[2].monsterState == Monster.MonsterState.Death && monsters[3].monsterState == Monster.MonsterState.Death&&
				   monsters[4].monsterState == Monster.MonsterState.Death && monsters[5].monsterState == Monster.MonsterState.Death&&
				   monsters[6].monsterState == Monster.MonsterState.Death && monsters[7].monsterState == Monster.MonsterState.Death)
				{
					helperMessage.Hide();
					helperObject.Hide();

					Show(18);

					dropItem = Instantiate(RSC.Get("Upgrade Scroll"), dropItemPos.position, Quaternion.identity) as GameObject;

					colliderWall[1].SetActive(false);
				}
				break;


			case 18:
				// Unity's overloaded == reports a destroyed object as null, so this passes once
				// the spawned item has been destroyed.
				if(dropItem == null)
				{
					Show(19);
				}
				break;


			case 19:
				// Restores the values Awake overrode, grants one upgrade scroll, then leaves the
				// Photon room. Nothing here calls Show, so step 20 starts from outside.
				Singleton<DataManager>.Instance.gameDataACT.upgradeScroll = 1;
				Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] = 0;
				Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount = 0;
				PhotonNetwork.LeaveRoom();
				break;


			case 20:

				// Show(21) runs first; the check below then re-applies step 19's values if any
				// differ. For example, if upgradeScroll reads 0 it goes back to 1, and consume and
				// bomb slot 0 are set to 0.
				Show(21);
			
				if((int)Singleton<DataManager>.Instance.gameDataACT.upgradeScroll != 1 ||
				   Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] != 0 ||
				   Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount != 0)
				{
					Singleton<DataManager>.Instance.gameDataACT.upgradeScroll = 1;
					Singleton<DataManager>.Instance.gameData.userMountInfo.consume[0] = 0;
					Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount = 0;
				}


				break;


			case 21:
				// Tuto_Complet

				Show(22);
				break;


			case 22:
				// boum boss

				Show(23);

				// Grants 1500 gold and 150 cash, then refreshes both wallet displays through the
				// mainManager cached at step 20; cash is shown through the Gem wallet type.
				Singleton<DataManager>.Instance.gameDataACT.gold += 1500;
				Singleton<DataManager>.Instance.gameDataACT.cash += 150;

				mainManager.UpdateUserWallet(MainManager.WalletType.Gold);
				mainManager.UpdateUserWallet(MainManager.WalletType.Gem);
				break;


			case 23:
				// choice character

				Show(24);
				break;


			case 24:
				// swipe character

				Show(25);
				break;

			case 25:
				helperMessage.Hide();
				helperObject.Hide();

				Show(26);
				// SendMessage invokes OnClick on the components of that button's object, acting as
				// a tap.
				GameObject.Find("Button_Shop").GetComponent<UIButton>().SendMessage("OnClick");
				break;

			case 26:
				helperMessage.Hide();
				helperObject.Hide();

				Show(27);

				// Finds the shop row by its object name and hands it to ShopManager as if the row
				// had been chosen; the row must be active for GameObject.Find to see it.
				Transform shopNP5Row = GameObject.Find("10010301").transform;
				FindObjectOfType<ShopManager>().OnBuyItem(shopNP5Row);
				break;


			case 27:
				// info

				Show(28);
				break;


			case 28:
				// ready for go

				Show(29);
				break;


			case 29:
				helperMessage.Hide();
				helperObject.Hide();

				Show(30);

				FindObjectOfType<ShopManager>().Buy("Button_BuyType2");
				break;


			case 30:
				// give gift

				Show(31);
				break;

			case 31:
				// all complete

				Show(32);
				break;


			case 32:
				helperMessage.Hide();
				helperObject.Hide();

				Show(33);

				GameObject.Find("Button_Consume").GetComponent<UIButton>().SendMessage("OnClick");
				break;


			case 33:
				helperMessage.Hide();
				helperObject.Hide();

				Show(34);

				Transform shopGrenadeRow = GameObject.Find("42010001").transform;
				FindObjectOfType<ShopManager>().OnBuyItem(shopGrenadeRow);
				break;


			case 34:
				helperMessage.Hide();
				helperObject.Hide();

				Show(35);

				// The grenade is a consumable, so Buy ignores the button name and an empty one serves.
				FindObjectOfType<ShopManager>().Buy(string.Empty);
				break;

			case 35:
				// give gift

				Show(36);
				break;

			case 36:
				// all complete

				Show(37);
				break;


			case 37:
				helperMessage.Hide();
				helperObject.Hide();

				Show(38);

				// Walks Panel_Shop, then "Anchor - Top", then Button_Back; FindChild returns null
				// for a missing child, so the shop hierarchy must keep these names.
				GameObject.Find("Panel_Shop").transform.FindChild("Anchor - Top").FindChild("Button_Back").GetComponent<UIButton>().SendMessage("OnClick");
				break;


			case 38:
				helperMessage.Hide();
				helperObject.Hide();

				Show(39);

				GameObject.Find("Button_Inventory").GetComponent<UIButton>().SendMessage("OnClick");
				break;


			case 39:
				helperMessage.Hide();
				helperObject.Hide();

				Show(40);

				// Same lookup as step 26, this time against the inventory list, with
				// InventoryManager selecting the row.
				Transform invenNP5Row = GameObject.Find("10010301").transform;
				FindObjectOfType<InventoryManager>().OnSelectItem(invenNP5Row);
				break;


			case 40:
				// weapon download complet
				helperMessage.Hide();
				helperObject.Hide();

				Show(41);
				break;


			case 41:
				helperMessage.Hide();
				helperObject.Hide();

				Show(42);

				GameObject.Find("Button_Consume").GetComponent<UIButton>().SendMessage("OnClick");
				break;


			case 42:
				helperMessage.Hide();
				helperObject.Hide();

				Show(43);

				Transform invenGrenadeRow = GameObject.Find("42010001").transform;
				FindObjectOfType<InventoryManager>().OnSelectItem(invenGrenadeRow);
				break;


			case 43:
				// item download complet
				helperMessage.Hide();
				helperObject.Hide();

				Show(44);
				break;

			case 44:
				// for upgrade

				Show(45);
				break;


			case 45:
				helperMessage.Hide();
				helperObject.Hide();

				Show(46);

				GameObject.Find("Button_Weapon").GetComponent<UIButton>().SendMessage("OnClick");
				break;


			case 46:
				helperMessage.Hide();
				helperObject.Hide();

				Show(47);

				Transform upgradeNP5Row = GameObject.Find("10010301").transform;
				FindObjectOfType<InventoryManager>().ShowUpgradePopup(upgradeNP5Row);
				break;


			case 47:
				helperMessage.Hide();
				helperObject.Hide();

				// No Show here; step 48 is started from outside.
				FindObjectOfType<InventoryManager>().UseScroll();
				break;

			case 48:
				// SuccessGacha

				Show(49);
				break;

			case 49:
				// ready to start

				Singleton<DataManager>.Instance.startMode = false;
				// startMode is cleared before SaveData runs; the manager then clears Instance and
				// destroys itself, ending the tutorial.
				Singleton<DataManager>.Instance.SaveData();

				Instance = null;
				Destroy(gameObject);
				break;
		}
	}

	/// <summary>
	/// Unlocks the game UI step by step: step 0 hides and disables every control, and later steps
	/// switch single pieces back on. Each branch handles one curIdx value and the changes persist,
	/// so a skipped step leaves its control off.
	/// </summary>
	void OperationControl()
	{
		if(curIdx == 0)
		{
			// Renames the buttons to "Disable", so the GameManager handlers that go by the button's
			// name (UIInteraction, UISwapContol) ignore them.
			Singleton<GameManager>.Instance.panelUserInfo.btnPause.name = "Disable";
			Singleton<GameManager>.Instance.panelUserControl.swapGun.button.name = "Disable";

			Singleton<GameManager>.Instance.panelUserInfo.btnPause.SetActive(false);
			Singleton<GameManager>.Instance.panelUserInfo.labelGetGold.gameObject.SetActive(false);

			Singleton<GameManager>.Instance.panelUserControl.btnJoyStick.gameObject.SetActive(false);
			Singleton<GameManager>.Instance.panelUserControl.btnFire.gameObject.SetActive(false);
			Singleton<GameManager>.Instance.panelUserControl.btnReload.gameObject.SetActive(false);
			Singleton<GameManager>.Instance.panelUserControl.btnJump.gameObject.SetActive(false);

			Singleton<GameManager>.Instance.panelUserControl.swapMelee.button.gameObject.SetActive(false);
			Singleton<GameManager>.Instance.panelUserControl.swapGun.button.gameObject.SetActive(false);
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].button.gameObject.SetActive(false);

			// Both touch pads are off, so there is no look or move input until steps 1 and 2.
			Singleton<GameManager>.Instance.controller.FPSControl.LeftGUIPadStyle = FPSMotor.GUIPad.None;
			Singleton<GameManager>.Instance.controller.FPSControl.RightGUIPadStyle = FPSMotor.GUIPad.None;
		}
		else if(curIdx == 1)
		{
			// 오른쪽 조준 UI 활성화 조건
			Singleton<GameManager>.Instance.controller.FPSControl.RightGUIPadStyle = FPSMotor.GUIPad.Slide;
		}
		else if(curIdx == 2)
		{
			// 왼쪽 이동 UI 활성화 조건
			Singleton<GameManager>.Instance.panelUserControl.btnJoyStick.gameObject.SetActive(true);
			Singleton<GameManager>.Instance.controller.FPSControl.LeftGUIPadStyle = FPSMotor.GUIPad.AnalogPad;
		}
		else if(curIdx == 5)
		{
			// 전투 버튼 활성화 조건
			Singleton<GameManager>.Instance.panelUserControl.btnFire.gameObject.SetActive(true);
		}
		else if(curIdx == 7)
		{
			Singleton<GameManager>.Instance.panelUserControl.swapMelee.button.gameObject.SetActive(true);
			Singleton<GameManager>.Instance.panelUserControl.swapGun.button.gameObject.SetActive(true);

			// The gun display is filled with fixed figures: 20 of 20 sets the slider to 1.0, the
			// magazine label to "20" and the remaining-ammo label to "100".
			Singleton<GameManager>.Instance.UpdateSwapGunInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.secondary);
			Singleton<GameManager>.Instance.UpdateSwapMeleeInfo(Singleton<DataManager>.Instance.gameData.userMountInfo.melee);

			float bullet = 20;
			float bulletInMag = 20;

			int bulletLimit = 100;

			Singleton<GameManager>.Instance.panelUserControl.swapGun.bulletSlider.value = bulletInMag / bullet;
			Singleton<GameManager>.Instance.panelUserControl.swapGun.bulletInMagazine.text = bulletInMag.ToString();
			Singleton<GameManager>.Instance.panelUserControl.swapGun.bulletLeft.text = bulletLimit.ToString();
		}
		else if(curIdx == 9)
		{
			Singleton<GameManager>.Instance.panelUserControl.btnReload.gameObject.SetActive(true);
		}
		else if(curIdx == 10)
		{
			Singleton<GameManager>.Instance.panelUserControl.btnJump.gameObject.SetActive(true);
		}
		else if(curIdx == 12)
		{
			Singleton<GameManager>.Instance.panelUserInfo.btnPause.SetActive(true);
		}
		else if(curIdx == 13)
		{
			// Drives the pause menu by button name: it opens at step 13, options open at 14, and
			// at 15 Back then Resume are sent, in that order.
			Singleton<GameManager>.Instance.UIInteraction("Button_Pause");
		}
		else if(curIdx == 14)
		{
			Singleton<GameManager>.Instance.UIInteraction("Button_Option");
		}
		else if(curIdx == 15)
		{
			Singleton<GameManager>.Instance.UIInteraction("Button_Back");
			Singleton<GameManager>.Instance.UIInteraction("Button_Resume");
		}
		else if(curIdx == 17)
		{
			// limitCount 255 matches the bomb amount Awake put in slot 0, and the limit label is
			// hidden before the button appears.
			Singleton<GameManager>.Instance.controller.currentWeapon.weaponPower = 0;
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].limitCount = 255;
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].limit.enabled = false;
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].button.gameObject.SetActive(true);
		}
		else if(curIdx == 19)
		{
			// The consume button stays visible but can no longer be pressed from step 19 on.
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].button.GetComponent<UIButton>().isEnabled = false;
		}
	}
}
