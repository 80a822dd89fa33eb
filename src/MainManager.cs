/*
 * Runs the main menu screen: at startup it finds the sibling managers under this object, fills the
 * wallet labels and chooses between the tutorial and the notice popup. After that, UI buttons call
 * ShowObject and HideObject with a panel, and the panel's name decides which camera, manager
 * refresh or cleanup goes with it. ShowPanelAlert rebuilds the alert's positive button each time
 * so that, for a shortage, it also opens the matching in-app purchase tab. The wallet labels are
 * read again from DataManager's gameDataACT whenever UpdateUserWallet is called.
 */
using UnityEngine;

public class MainManager : MonoBehaviour {
	public Transform player;
	public GameObject buttonGold;
	public GameObject buttonCash;
	public GameObject buttonUpScroll;
	public GameObject buttonBUpScroll;
	public UISprite buttonShopNewItem;
	public PanelAlert panelAlert;
	public GameObject popupNotice;
	
	[System.NonSerializedAttribute]
	public ShopManager shopManager;
	[System.NonSerializedAttribute]
	public InventoryManager inventoryManager;
	[System.NonSerializedAttribute]
	public WorldManager worldManager;
	[System.NonSerializedAttribute]
	public InAppManager inAppManager;
	[System.NonSerializedAttribute]
	public UserProfileManager userProfileManager;

	// alert! alert!
	
	[System.SerializableAttribute]
	public class PanelAlert {
		public GameObject obj;
		public UILocalize alertTitle;
		public UILocalize alertMessage;
		public UIButton positiveBtn;
		public UILocalize positiveText;
		public UIButton negativeBtn;
		public UILocalize negativeText;
	}
	
	public AlertType aleryType;
	
	public enum AlertType {
		NotEnoughGold,
		NotEnoughGem,
		NotEnoughUpScroll,
		NotEnoughBlessedUpScroll
	}
	
	// cameras

	public GameObject mainCam;
	public GameObject playerCam;
	public GameObject shopCam;
	public GameObject upgradeCam;

	private enum CameraMode {
		Main, 
		WeaponShop,
		Player
	}

	/// <summary>
	/// Runs the lookups in Awake so that the manager fields are already set when other scripts use
	/// them in Start or in click handlers.
	/// </summary>
	void Awake() {
		Initialize();
	}

	// Util function

	private void Initialize() {
		// GetComponentInChildren only searches this object and its children, so each manager must
		// sit under the MainManager object or its field stays null.
		shopManager = GetComponentInChildren<ShopManager>();
		inventoryManager = GetComponentInChildren<InventoryManager>();
		worldManager = GetComponentInChildren<WorldManager>();
		inAppManager = GetComponentInChildren<InAppManager>();
		userProfileManager = GetComponentInChildren<UserProfileManager>();
		UpdateUserWallet(WalletType.All);
		// The new-item marker is only ever turned on here, when DBTableManager lists at least one
		// new item.
		if(Singleton<DBTableManager>.Instance.refNewItem.Count != 0) {
			buttonShopNewItem.enabled = true;
		}
		// A start-mode session shows tutorial step 20 and blocks touches with the collider, and
		// the notice popup is then skipped even if showNotice is set.
		if(Singleton<DataManager>.Instance.startMode) {
			TutorialManager.Instance.Show(20);
			TutorialManager.Instance.mainNoTouchCollider.SetActive(true);
		}
		else {
			if(Singleton<DataManager>.Instance.showNotice)
				popupNotice.SetActive(true);
		}
		
	}

	/// <summary>
	/// Dispatches on the GameObject name, so a panel renamed in the scene is still activated but
	/// loses its extra setup.
	/// </summary>
	public void ShowObject(GameObject target) {
		target.SetActive(true);

		if(target.name == "Panel_Shop") {
		}
		else if(target.name == "Panel_Inventory") {
			ChangeCameraView(CameraMode.Player);
		}
		else if(target.name == "Panel_Option") {
			// Looks for OptionManager on this same GameObject and refreshes every option group
			// before the panel is used.
			GetComponent<OptionManager>().InitializeOption(OptionSetting.All);
		}
		else if(target.name == "Panel_World") {
			worldManager.Initialize();
		}
	}
	
	public void HideObject(GameObject target) {
		target.SetActive(false);

		if(target.name == "Panel_Shop") {
			ChangeCameraView(CameraMode.Main);
			shopManager.SendMessage("DisablePreview");
			shopManager.popupBuyItem.obj.SetActive(false);
			inventoryManager.SendMessage("UpdateMountInfo", UpdateMountType.All);
		}
		else if(target.name == "Panel_Inventory") {
			ChangeCameraView(CameraMode.Main);
			inventoryManager.HideUpgradePopup();
		}
		else if(target.name == "Panel_World") {
			ChangeCameraView(CameraMode.Main);
			worldManager.DisableWorld();
		}
		else if(target.name == "Popup_Notice") {
			// Clearing showNotice stops Initialize from reopening the notice the next time this
			// scene loads.
			Singleton<DataManager>.Instance.showNotice = false;
		}
	}

	/// <summary>
	/// title, message, positive and negative are localization keys; the negative button's handlers
	/// are never changed here.
	/// </summary>
	public void ShowPanelAlert(AlertType type, string title, string message, string positive="YES", string negative="NO") {
		panelAlert.alertTitle.key = title;
		panelAlert.alertMessage.key = message;
		panelAlert.positiveText.key = positive;
		panelAlert.negativeText.key = negative;

		// Clearing first stops handlers from earlier alerts from piling up, and the first handler
		// added always hides the alert itself.
		panelAlert.positiveBtn.onClick.Clear();
		// Each parameter is bound by object and member name, so its value is read from that member
		// when the click fires, not when the alert is built.
		EventDelegate ev = new EventDelegate(this, "HideObject");
		ev.parameters[0].obj = panelAlert.obj;
		ev.parameters[0].field = "gameObject";
		panelAlert.positiveBtn.onClick.Add(ev);

		if(type == AlertType.NotEnoughGold) {
			// Copies the first click handler of the gold tab button, which has to have at least
			// one handler with a parameter. The next handler opens the panel that the tab target's
			// own button shows, so YES goes straight to the gold shop.
			UIButton btn = inAppManager.goldTapButton.GetComponent<UIButton>();
			ev = new EventDelegate(btn.onClick[0].target, btn.onClick[0].methodName);
			ev.parameters[0].obj = btn.onClick[0].parameters[0].obj;
			ev.parameters[0].field = "hasChanged";
			panelAlert.positiveBtn.onClick.Add(ev);
			ev = new EventDelegate(this, "ShowObject");
			ev.parameters[0].obj = btn.onClick[0].target.GetComponent<UIButton>().onClick[0].parameters[0].obj;
			ev.parameters[0].field = "gameObject";
			panelAlert.positiveBtn.onClick.Add(ev);
		}
		else if(type == AlertType.NotEnoughGem) {			
			UIButton btn = inAppManager.cashTapButton.GetComponent<UIButton>();
			ev = new EventDelegate(btn.onClick[0].target, btn.onClick[0].methodName);
			ev.parameters[0].obj = btn.onClick[0].parameters[0].obj;
			ev.parameters[0].field = "hasChanged";
			panelAlert.positiveBtn.onClick.Add(ev);
			ev = new EventDelegate(this, "ShowObject");
			ev.parameters[0].obj = btn.onClick[0].target.GetComponent<UIButton>().onClick[0].parameters[0].obj;
			ev.parameters[0].field = "gameObject";
			panelAlert.positiveBtn.onClick.Add(ev);
		}
		else if(type == AlertType.NotEnoughUpScroll) {
			UIButton btn = inAppManager.upScrollTapButton.GetComponent<UIButton>();
			ev = new EventDelegate(btn.onClick[0].target, btn.onClick[0].methodName);
			ev.parameters[0].obj = btn.onClick[0].parameters[0].obj;
			ev.parameters[0].field = "hasChanged";
			panelAlert.positiveBtn.onClick.Add(ev);
			ev = new EventDelegate(this, "ShowObject");
			ev.parameters[0].obj = btn.onClick[0].target.GetComponent<UIButton>().onClick[0].parameters[0].obj;
			ev.parameters[0].field = "gameObject";
			panelAlert.positiveBtn.onClick.Add(ev);
			// Closes the upgrade popup first, so it is not left open under the alert or the
			// purchase panel it leads to.
			inventoryManager.HideUpgradePopup();
		}
		else if(type == AlertType.NotEnoughBlessedUpScroll) {
			// Blessed scrolls go through the same upgrade scroll tab as normal scrolls.
			UIButton btn = inAppManager.upScrollTapButton.GetComponent<UIButton>();
			ev = new EventDelegate(btn.onClick[0].target, btn.onClick[0].methodName);
			ev.parameters[0].obj = btn.onClick[0].parameters[0].obj;
			ev.parameters[0].field = "hasChanged";
			panelAlert.positiveBtn.onClick.Add(ev);
			ev = new EventDelegate(this, "ShowObject");
			ev.parameters[0].obj = btn.onClick[0].target.GetComponent<UIButton>().onClick[0].parameters[0].obj;
			ev.parameters[0].field = "gameObject";
			panelAlert.positiveBtn.onClick.Add(ev);
			inventoryManager.HideUpgradePopup();
		}
		
		panelAlert.obj.SetActive(true);
	}


	private void ChangeCameraView(CameraMode mode) {
		// Turns off these three cameras first, so only the one chosen below stays active.
		mainCam.SetActive(false);
		shopCam.SetActive(false);
		playerCam.SetActive(false);
		if(mode == CameraMode.Main) {
			mainCam.SetActive(true);
			// DontRequireReceiver prevents an error when nothing on the player handles Initialize.
			player.SendMessage("Initialize", SendMessageOptions.DontRequireReceiver);
		}
		else if(mode == CameraMode.WeaponShop) {
			shopCam.SetActive(true);
		}
		else if(mode == CameraMode.Player) {
			playerCam.SetActive(true);
		}
	}

	// update functions
	public enum WalletType {
		Gold,
		Gem,
		UpScroll,
		BUpScroll,
		All
	};

	[System.SerializableAttribute]
	public class PanelEvent {
		public GameObject obj;
		public GameObject eventType;
	}
	
	public void UpdateUserWallet(WalletType type) {
		// Each test stands alone, so All passes all four. Labels are found by child name and show
		// the raw counts from gameDataACT.
		if(type == WalletType.Gold || type == WalletType.All) {
			buttonGold.transform.FindChild("Label_gold").GetComponent<UILabel>().text = Singleton<DataManager>.Instance.gameDataACT.gold.ToString();
		}
		if(type == WalletType.Gem || type == WalletType.All) {
			buttonCash.transform.FindChild("Label_cash").GetComponent<UILabel>().text = Singleton<DataManager>.Instance.gameDataACT.cash.ToString();
		}
		if(type == WalletType.UpScroll || type == WalletType.All) {
			buttonUpScroll.transform.FindChild("Label_UpScroll").GetComponent<UILabel>().text = Singleton<DataManager>.Instance.gameDataACT.upgradeScroll.ToString();
		}
		if(type == WalletType.BUpScroll || type == WalletType.All) {
			buttonBUpScroll.transform.FindChild("Label_BUpScroll").GetComponent<UILabel>().text = Singleton<DataManager>.Instance.gameDataACT.blessedUpgradeScroll.ToString();
		}
	}
	public UIButton buttonOnline;
	public GameObject cheaterNotice;
	public void MultiPlayStart(){
		// A flagged player has the online button disabled and sees the notice, and no scene is
		// loaded.
		if(Singleton<AntiCheatManager>.Instance.cheater){
			buttonOnline.isEnabled = false;
			cheaterNotice.SetActive(true);
			return ;
		}	
		
		// Photon is taken out of offline mode before the lobby scene loads, so the lobby connects
		// online.
		PhotonNetwork.offlineMode = false; 
		Application.LoadLevel("MultiPlay_Lobby");	
	}
}
