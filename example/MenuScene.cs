// The main menu scene (GameMain): the managers under "_MainManager", the wallet, the menu buttons, the panels
// and popups, the player model and the cameras, wired as MainManager and its helpers look them up.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registers GameMain as the builder of the scene named "GameMain", which Engine.OpenScene can
	/// then build by that name.
	/// </summary>
	static partial void RegisterMenu()
	{
		Engine.RegisterScene("GameMain", GameMain);
	}

	// The shop and inventory, and the in-app store, add their panels' contents under root ("UI Root").
	static partial void ShopScene(Transform root);
	/// <summary>
	/// Being partial void methods, these may have no body in any part of Scenes, and then the two
	/// calls at the end of GameMain do nothing.
	/// </summary>
	static partial void StoreScene(Transform root);

	/// <summary>
	/// Builds the scene top-down. The managers go on "_MainManager" first because the buttons,
	/// sliders and popups below take them as click targets. The panels are made before the menu
	/// buttons that open them, and the shop and store parts run last, once every panel exists.
	/// </summary>
	public static void GameMain()
	{
		Transform root = Obj("UI Root").transform;
		GameObject manager = Obj("_MainManager", root);
		MainManager mm = manager.AddComponent<MainManager>();
		OptionManager om = manager.AddComponent<OptionManager>();
		UnityAdsManager ads = manager.AddComponent<UnityAdsManager>();
		ExternalActivities external = manager.AddComponent<ExternalActivities>();
		// The ads manager plays through an AudioSource on the shared manager object. The profile
		// gets its own AudioSource on its own object further down.
		ads.audio = manager.AddComponent<AudioSource>();
		ads.sound = Clip("RewardGem");
		// The five sub-managers are children of "_MainManager", so they live and die with that
		// object.
		ShopManager shop = Obj<ShopManager>("ShopManager", manager.transform);
		InventoryManager inventory = Obj<InventoryManager>("InventoryManager", manager.transform);
		WorldManager world = Obj<WorldManager>("WorldManager", manager.transform);
		Obj<InAppManager>("InAppManager", manager.transform);
		UserProfileManager profile = Obj<UserProfileManager>("UserProfileManager", manager.transform);

		// cameras and the player model
		mm.mainCam = Cam("Main Camera", true);
		// Only the main camera starts active. All four carry the MainCamera tag, because Cam sets
		// it on every camera.
		mm.playerCam = Cam("Player Camera", false);
		mm.shopCam = Cam("Shop Camera", false);
		mm.upgradeCam = Cam("Upgrade Camera", false);
		// The equipment slots are children of the player model, so whatever the inventory mounts
		// there moves with it.
		mm.player = Obj<TouchDrag>("Player").transform;
		inventory.slotPrimary = Obj("Slot_Primary", mm.player).transform;
		inventory.slotSecondary = Obj("Slot_Secondary", mm.player).transform;
		inventory.slotHead = Obj("Slot_Head", mm.player).transform;
		inventory.slotFace = Obj("Slot_Face", mm.player).transform;
		inventory.slotBack = Obj("Slot_Back", mm.player).transform;
		// The foot slots are an array in left, right order.
		inventory.slotFoot = new[] { Obj("Slot_Foot_L", mm.player).transform, Obj("Slot_Foot_R", mm.player).transform };
		inventory.characterSkin = new Material { name = "CharacterSkin" };

		// the wallet and the profile
		Transform top = Obj("Anchor - Top", root).transform;
		// Each wallet button sits under the top anchor, and its amount label is a child of the
		// button.
		mm.buttonGold = Wallet("Button_Gold", "Label_gold", top);
		mm.buttonCash = Wallet("Button_Cash", "Label_cash", top);
		mm.buttonUpScroll = Wallet("Button_UpScroll", "Label_UpScroll", top);
		mm.buttonBUpScroll = Wallet("Button_BUpScroll", "Label_BUpScroll", top);
		profile.infoPlayer.obj = Obj("Info_Player", top);
		profile.infoPlayer.userName = Obj<UILabel>("Label_Name", profile.infoPlayer.obj.transform);
		profile.infoPlayer.rank = Obj<UISprite>("Sprite_Rank", profile.infoPlayer.obj.transform);
		profile.infoPlayer.exp = Obj<UISlider>("Slider_Exp", profile.infoPlayer.obj.transform);
		// This AudioSource is on the profile's own object, not on "_MainManager", so rank-up
		// sounds do not share a source with the ad reward sound.
		profile.audio = profile.gameObject.AddComponent<AudioSource>();
		profile.sound = Clip("RankUp");

		// the panels and their open and close buttons
		GameObject panelShop = Panel("Panel_Shop", root, mm);
		// Panel returns each panel already inactive, with its back button wired to HideObject with
		// that panel as the argument.
		GameObject panelInventory = Panel("Panel_Inventory", root, mm);
		GameObject panelOption = Panel("Panel_Option", root, mm);
		GameObject panelWorld = Panel("Panel_World", root, mm);
		Transform menu = Obj("Anchor - Bottom", root).transform;
		Button("Button_Shop", menu, mm, "ShowObject", panelShop);
		// FindChild only works here because Button_Shop was created on the line above. The
		// new-item marker starts disabled.
		mm.buttonShopNewItem = Obj<UISprite>("NewItem", menu.FindChild("Button_Shop"));
		mm.buttonShopNewItem.spriteName = "NewItem";
		mm.buttonShopNewItem.enabled = false;
		Button("Button_Inventory", menu, mm, "ShowObject", panelInventory);
		Button("Button_Option", menu, mm, "ShowObject", panelOption);
		Button("Button_World", menu, mm, "ShowObject", panelWorld);
		mm.buttonOnline = Button("Button_Online", menu, mm, "MultiPlayStart");
		Button("Button_Website", menu, external, "ShowWebsite");
		Button("Button_Mail", menu, external, "SendEmail");
		// The free-gem button is the one and only entry in ads.targets.
		ads.targets = new[] { Button("Button_FreeGem", menu, ads, "Show").gameObject };

		// what MainManager touches of the shop and the inventory (their issue fills the rest)
		shop.popupBuyItem.obj = Obj("Popup_BuyItem", panelShop.transform);
		// The buy popup starts hidden inside the shop panel.
		shop.popupBuyItem.obj.SetActive(false);
		Transform mount = Obj("Mount", panelInventory.transform).transform;
		inventory.mountTexturePrimary = Obj<UITexture>("Texture_Primary", mount);
		inventory.mountTextureSecaondary = Obj<UITexture>("Texture_Secondary", mount);
		inventory.mountTextureMelee = Obj<UITexture>("Texture_Melee", mount);
		// Consume1 maps to the bomb texture and Consume2 to the medical one.
		inventory.mountTextureConsume1 = Obj<UITexture>("Texture_Bomb", mount);
		inventory.mountTextureConsume2 = Obj<UITexture>("Texture_Medical", mount);

		// options: sliders with arrow buttons, toggles with Label and Background, the language arrows
		Transform option = panelOption.transform;
		// The option fields hold Transforms, which is why Slider and Toggle return transforms. The
		// last argument of Toggle decides whether a Background sprite is added: Option_AutoFire
		// gets none, the other toggles get one.
		om.optionSensitivity = Slider("Option_Sensitivity", option, om, "SetOptionSensitivity");
		om.optionAutoFire = Toggle("Option_AutoFire", option, om, "SetOptionAutoFire", false);
		om.optionLeftControl = Toggle("Option_LeftControl", option, om, "SetOptionLeftControl", true);
		om.optionInventCam = Toggle("Option_InvertCam", option, om, "SetOptionInvertCam", true);
		om.optionLanguage = Obj("Option_Language", option).transform;
		UILabel language = Obj<UILabel>("Label", om.optionLanguage);
		// Both arrows drive the same label. Only the right one has right set, which is how the two
		// are told apart.
		Obj<UIButtonLanguageValue>("Button_Left", om.optionLanguage).target = language;
		UIButtonLanguageValue right = Obj<UIButtonLanguageValue>("Button_Right", om.optionLanguage);
		right.target = language;
		right.right = true;
		om.optionShowBlood = Toggle("Option_ShowBlood", option, om, "SetOptionShowBlood", true);
		om.optionShowDamage = Toggle("Option_ShowDamage", option, om, "SetOptionShowDamage", true);
		om.optionVolumeSFX = Slider("Option_VolumeSFX", option, om, "SetOptionVolumeSFX");
		om.optionVolumeBGM = Slider("Option_VolumeBGM", option, om, "SetOptionVolumeBGM");
		foreach (string reset in new[] { "Button_Reset_Control", "Button_Reset_Game", "Button_Reset_Sound" })
		{
			UIButton b = Button(reset, option, om, "ResetOption");
			// Each reset button's first click handler gets that button's own transform as its
			// first parameter. So all three call the same ResetOption but hand it which button was
			// pressed. This assumes Button created onClick[0] with at least one parameter.
			b.onClick[0].parameters[0].obj = b.transform;
		}

		// stage select: the stage button prefab, the grid, the stage labels, the difficulty radio buttons
		GameObject stageButton = Obj("StageButton");
		// The stage button template is built at scene level and handed to RegisterPrefab.
		// WorldManager keeps the returned object as the thing it clones for each stage.
		stageButton.AddComponent<UISprite>().spriteName = "btn_round_Normal";
		stageButton.AddComponent<UIButton>();
		Obj<UILabel>("Label", stageButton.transform);
		world.stageButton = Engine.RegisterPrefab("GameMain/StageButton", stageButton);
		world.root = Obj<UIGrid>("Grid", panelWorld.transform).transform;
		// The grid lays out stage buttons five to a row.
		world.root.GetComponent<UIGrid>().maxPerLine = 5;
		world.labelStage = Obj<UILabel>("Label_Stage", panelWorld.transform);
		world.labelDesc = Obj<UILabel>("Label_Desc", panelWorld.transform).gameObject.AddComponent<UILocalize>();
		world.texturePreview = Obj<UITexture>("Texture_Preview", panelWorld.transform);
		world.labelReward = Obj<UILabel>("Label_Reward", panelWorld.transform);
		foreach (string level in new[] { "Button_Easy", "Button_Normal", "Button_Hard" })
		{
			// All three share toggle group 1, so NGUI keeps only one on at a time, and Easy starts
			// on. Each change sends the toggle's value and its name to SelectDifficultLevel.
			UIToggle t = Obj<UIToggle>(level, panelWorld.transform);
			t.group = 1;
			t.startsActive = level == "Button_Easy";
			t.onChange.Add(Ev(world, "SelectDifficultLevel", (t, "value"), (t, "name")));
		}
		Button("Button_Start", panelWorld.transform, world, "StartStage");

		// popups: the notice, the cheater notice, the ad reward, the rank-up, naming the profile, the alert
		mm.popupNotice = Popup("Popup_Notice", root, mm, "HideObject");
		mm.cheaterNotice = Popup("Popup_Cheater", root, null, null);
		UIButtonActivate close = mm.cheaterNotice.transform.FindChild("Button_Close").gameObject.AddComponent<UIButtonActivate>();
		close.target = mm.cheaterNotice;
		close.state = false;
		// Popup passes no arguments to methods other than HideObject, so GetReward (and
		// GetRankReward below) are called with none.
		ads.popupRewardGem = Popup("Popup_RewardGem", root, ads, "GetReward");

		profile.panelRankUp.obj = Popup("Panel_RankUp", root, profile, "GetRankReward");
		profile.panelRankUp.anim = profile.panelRankUp.obj.AddComponent<Animation>();
		profile.panelRankUp.anim.AddClip("RankUp", 1);
		profile.panelRankUp.spriteRank = Obj<UISprite>("Sprite_Rank", profile.panelRankUp.obj.transform);
		profile.panelRankUp.rewardListRoot = Obj<UIGrid>("Grid", profile.panelRankUp.obj.transform).transform;
		// The reward row template is registered as a prefab and kept as rewardPrefab, to be cloned
		// into the rank-up grid.
		RewardUI reward = Obj<RewardUI>("Reward");
		reward.spriteRewardType = Obj<UISprite>("Sprite_Type", reward.transform);
		reward.labelAmount = Obj<UILabel>("Label_Amount", reward.transform);
		profile.panelRankUp.rewardPrefab = Engine.RegisterPrefab("GameMain/Reward", reward.gameObject);

		UserProfileManager.PanelCreateUserName naming = profile.panelCreateUserName;
		naming.panel = Obj("Panel_CreateUserName", root);
		// The naming panel starts hidden. Its create button starts disabled with a gray label, and
		// CheckUserName runs on every change of the input.
		naming.panel.SetActive(false);
		naming.inputLabel = Obj<UIInput>("Input_Name", naming.panel.transform);
		naming.inputLabel.label = Obj<UILabel>("Label", naming.inputLabel.transform);
		naming.inputLabel.onChange.Add(Ev(profile, "CheckUserName"));
		// The click hands the input's value to SetUserName.
		naming.button = Button("Button_Create", naming.panel.transform, profile, "SetUserName", (naming.inputLabel, "value"));
		naming.button.isEnabled = false;
		naming.buttonLabel = Obj<UILabel>("Label", naming.button.transform);
		naming.buttonLabel.color = Color.gray;
		// The profile opens the naming panel (the tutorial opens it on a first start).
		profile.infoPlayer.obj.AddComponent<UIButtonActivate>().target = naming.panel;

		MainManager.PanelAlert alert = mm.panelAlert;
		// The alert's close button, made by Popup, hides the alert. It is then reused as
		// negativeBtn, so "NO" both hides the panel and is the button MainManager sees.
		alert.obj = Popup("Panel_Alert", root, mm, "HideObject");
		// Title and message start with an empty localization key, while the two buttons start with
		// the keys YES and NO.
		alert.alertTitle = Localized("Label_Title", alert.obj.transform, "");
		alert.alertMessage = Localized("Label_Message", alert.obj.transform, "");
		alert.positiveBtn = Button("Button_Yes", alert.obj.transform, null, null);
		alert.positiveText = Localized("Label", alert.positiveBtn.transform, "YES");
		alert.negativeBtn = alert.obj.transform.FindChild("Button_Close").GetComponent<UIButton>();
		alert.negativeText = Localized("Label", alert.negativeBtn.transform, "NO");

		// These run with root only and last, after the shop and inventory panels they fill in
		// exist.
		ShopScene(root);
		StoreScene(root);
	}

	// ---------------------------------------------------------------- widget helpers
	static GameObject Cam(string name, bool active)
	{
		GameObject go = Obj(name);
		go.AddComponent<Camera>();
		// Every camera made here gets this tag, whether it starts active or not.
		go.tag = "MainCamera";
		go.SetActive(active);
		return go;
	}

	/// <summary>A wallet button with its amount label.</summary>
	static GameObject Wallet(string name, string label, Transform parent)
	{
		// Returns the button's GameObject, which is what MainManager's wallet fields hold.
		GameObject go = Obj<UIButton>(name, parent).gameObject;
		Obj<UILabel>(label, go.transform);
		return go;
	}

	/// <summary>An inactive panel whose "Anchor - Top/Button_Back" closes it (the back key too).</summary>
	static GameObject Panel(string name, Transform parent, MainManager mm)
	{
		GameObject panel = Obj(name, parent);
		// The back button sits under the panel's own "Anchor - Top", separate from the root's
		// anchor of the same name. A path to it therefore has to go through the panel's name.
		// AndroidKeyButton is added to this button.
		Button("Button_Back", Obj("Anchor - Top", panel.transform).transform, mm, "HideObject", panel).gameObject.AddComponent<AndroidKeyButton>();
		// The panel is deactivated only after its children are built.
		panel.SetActive(false);
		return panel;
	}

	/// <summary>An inactive popup whose Button_Close calls method (HideObject gets the popup; the back key
	/// presses it too).</summary>
	static GameObject Popup(string name, Transform parent, MonoBehaviour target, string method)
	{
		GameObject popup = Obj(name, parent);
		// Only HideObject gets the popup as its argument. Any other method, and a null one, gets
		// an empty array; for example, "GetReward" gives new object[0].
		object[] args = method == "HideObject" ? new object[] { popup } : new object[0];
		Button("Button_Close", popup.transform, target, method, args).gameObject.AddComponent<AndroidKeyButton>();
		popup.SetActive(false);
		return popup;
	}

	static UILocalize Localized(string name, Transform parent, string key)
	{
		// The UILocalize goes on the label's object, and the key is set right after.
		UILocalize l = Obj<UILabel>(name, parent).gameObject.AddComponent<UILocalize>();
		l.key = key;
		return l;
	}

	static Transform Slider(string name, Transform parent, MonoBehaviour target, string method)
	{
		UISlider s = Obj<UISlider>(name, parent);
		// Every change sends the slider's value to the given method.
		s.onChange.Add(Ev(target, method, (s, "value")));
		Obj<UIButtonSliderValue>("Button_Left", s.transform).target = s;
		UIButtonSliderValue right = Obj<UIButtonSliderValue>("Button_Right", s.transform);
		right.target = s;
		// The right arrow is the only one with right set. The left one keeps the default.
		right.right = true;
		return s.transform;
	}

	static Transform Toggle(string name, Transform parent, MonoBehaviour target, string method, bool background)
	{
		UIToggle t = Obj<UIToggle>(name, parent);
		t.onChange.Add(Ev(target, method, (t, "value")));
		Obj<UILabel>("Label", t.transform);
		// Background is added only when asked for, as with Option_AutoFire, which gets none.
		if (background) Obj<UISprite>("Background", t.transform);
		// Unlike the slider's arrows, neither toggle arrow sets right; both just point at the
		// toggle.
		Obj<UIButtonToggleValue>("Button_Left", t.transform).target = t;
		Obj<UIButtonToggleValue>("Button_Right", t.transform).target = t;
		return t.transform;
	}
}
