// The stage scenes (every Define_Stage.sceneName but the tutorial's) and the prefabs of a match: the player,
// the FPS weapons and consumables, the thrown grenade, the hit effects. Blank where they are art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The player's own colliders and held items: its shots pass them (hitMask leaves them out).</summary>
	public static readonly int MineObject = LayerMask.NameToLayer("MineObject"), MineFPS = LayerMask.NameToLayer("MineFPS");
	/// <summary>
	/// The mask clears three layer bits: 2, Unity's built-in Ignore Raycast layer (the thrown
	/// grenade's layer), and the two layers above, so a ray cast with it passes the player's own
	/// colliders and held items. It reads MineObject and MineFPS, so it must stay declared after
	/// them: static initializers in one file run in textual order.
	/// </summary>
	public static readonly int hitMask = ~(1 << 2 | 1 << MineObject | 1 << MineFPS);

	/// <summary>
	/// StagePrefabs registers both the stage scenes and the match prefabs; it is handed to
	/// Engine.Build rather than called here.
	/// </summary>
	static partial void RegisterStage() { Engine.Build(StagePrefabs); }

	static void StagePrefabs()
	{
		// A set, because several Define_Stage rows can share one scene name (column 15) and each
		// scene must be registered once.
		HashSet<string> scenes = new HashSet<string>();
		SimpleCSV.Load(Resources.Load<TextAsset>("csv/Define_Stage"), t => { if (t[15] != "Tutorial") scenes.Add(t[15]); });
		// The lambda is needed because StageObjects has an optional parameter and so does not
		// convert to a parameterless delegate; every stage scene gets enemies = true.
		foreach (string scene in scenes) Engine.RegisterScene(scene, () => StageObjects());

		Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
		// Each effect is keyed by the text after the last slash, e.g.
		// "HitEffect/Gun/Sparkle_Blood" gives "Sparkle_Blood", the key WeaponPrefab builds as
		// "Sparkle_" + "Blood".
		foreach (string path in new[] { "HitEffect/Gun/Sparkle_Blood", "HitEffect/Gun/Sparkle_Bullet", "HitEffect/Melee/Sparkle_Smash", "HitEffect/Shield/Sparkle_Shield" })
		{
			GameObject fx = Obj(path.Substring(path.LastIndexOf('/') + 1));
			fx.AddComponent<AutoDestroy>();
			// The dictionary keeps what RegisterPrefab returns, so weapons are given the
			// registered prefab rather than the local fx object.
			effects[fx.name] = Engine.RegisterPrefab(path, fx);
		}
		Engine.RegisterPrefab("Player", PlayerPrefab());

		// The held items, their values as Ref_Weapon lists them (the worn items are the shop's models).
		Dictionary<string, string[]> refWeapon = new Dictionary<string, string[]>();
		// Rows are keyed by their code in column 0; a later row with the same code replaces the
		// earlier one.
		SimpleCSV.Load(Resources.Load<TextAsset>("csv/Ref_Weapon"), t => refWeapon[t[0]] = t);
		// Column 1 picks the kind: "1" is a held weapon, "4" a consumable; any other kind gets no
		// FPS prefab here.
		SimpleCSV.Load(Resources.Load<TextAsset>("csv/Define_Item"), t =>
		{
			string objName = t[7];
			// Column 2 (partType 1, 2 or 3) indexes the folder names, e.g. "2" gives
			// Weapon_FPS/Secondary/<objName>_FPS; any other partType throws
			// IndexOutOfRangeException, and a weapon whose code is missing from Ref_Weapon throws
			// KeyNotFoundException.
			if (t[1] == "1") Engine.RegisterPrefab("Weapon_FPS/" + new[] { "", "Primary", "Secondary", "Melee" }[int.Parse(t[2])] + "/" + objName + "_FPS", WeaponPrefab(objName, refWeapon[t[0]], effects));
			else if (t[1] == "4") Engine.RegisterPrefab("Weapon_FPS/Consume/" + objName + "_FPS", ConsumePrefab(objName));
		});
	}

	/// <summary>The monsters issue adds the enemies' spawn points and the warning prefabs here.</summary>
	static partial void MonsterScene(Transform root, GameManager gm);

	/// <summary>
	/// The objects every match scene has (the tutorial adds its own): GameManager with its panels, the
	/// FPS buttons and the HUD under "UI Root", the player's spawn point, the world camera and the ground;
	/// with enemies, what MonsterScene adds for the stage.
	/// </summary>
	public static GameManager StageObjects(bool enemies = true)
	{
		Transform root = Obj("UI Root").transform;
		GameManager gm = Obj<GameManager>("_GameManager", root);
		gm.gameObject.AddComponent<AudioSource>();
		// OptionManager sits on the GameManager's own object, so both are found together under
		// _GameManager.
		OptionManager om = gm.gameObject.AddComponent<OptionManager>();
		gm.soundClip.headShot = Clip("HeadShot");
		gm.soundClip.warning = Clip("Warning");
		gm.soundClip.jambaHowl = Clip("JambaHowl");
		gm.soundClip.gameStart = Clip("GameStart");
		Obj<InteractionRootHitArrow>("Root_HitArrow", root);
		Obj<InteractionRootHitScreen>("Root_HitScreen", root);
		Obj<HUDRootHealthBar>("Root_HealthBar", root);
		Obj<HUDRootPlayerName>("Root_PlayerName", root);

		// the mission banner and its description
		GameManager.PanelMissionType mission = gm.panelMissionType;
		// Off hides each panel at build time; Panel_Desc, Panel_CrossHair and Panel_Warning are
		// the ones left active.
		mission.panel = Off(Obj("Panel_MissionType", root));
		mission.missionType1 = Off(Obj("MissionType1", mission.panel.transform));
		mission.missionType1_Label_ZombieCount = Obj<UILabel>("Label_ZombieCount", mission.missionType1.transform);
		mission.missionType2 = Off(Obj("MissionType2", mission.panel.transform));
		mission.missionType2_Label_leftTime = Obj<UILabel>("Label_LeftTime", mission.missionType2.transform);
		mission.missionType3 = Off(Obj("MissionType3", mission.panel.transform));
		mission.missionType3_HealthBar = Obj<UISlider>("Slider_Health", mission.missionType3.transform);
		mission.missionType101 = Off(Obj("MissionType101", mission.panel.transform));
		gm.panelDesc.panel = Obj("Panel_Desc", root);
		gm.panelDesc.tween = gm.panelDesc.panel.AddComponent<UIPlayTween>();
		gm.panelDesc.desc = Obj<UILabel>("Label_Desc", gm.panelDesc.panel.transform).gameObject.AddComponent<UILocalize>();

		// the player's information: pause, gold picked up, shield and health
		GameManager.PanelUserInfo info = gm.panelUserInfo;
		info.panel = Off(Obj("Panel_UserInfo", root));
		// The button passes its own name, so UIInteraction tells its buttons apart by that string;
		// the pause, option and result buttons below do the same.
		info.btnPause = Button("Button_Pause", info.panel.transform, gm, "UIInteraction", "Button_Pause").gameObject;
		info.labelGetGold = Obj<UILabel>("Label_GetGold", info.panel.transform);
		info.getGold = info.labelGetGold.gameObject.AddComponent<Animation>();
		info.getGold.AddClip("GetGold", 1);
		gm.shieldBar = Obj<UISlider>("Slider_Shield", info.panel.transform);
		gm.shieldLabel = Obj<UILabel>("Label", gm.shieldBar.transform);
		gm.healthBar = Obj<UISlider>("Slider_Health", info.panel.transform);
		gm.healthLabel = Obj<UILabel>("Label", gm.healthBar.transform);

		// the FPS buttons and the swap buttons
		GameManager.PanelUserControl control = gm.panelUserControl;
		control.panel = Off(Obj("Panel_UserControl", root));
		Transform c = control.panel.transform;
		control.btnFire = Obj<UIButtonFPSFire>("Button_Fire", c).transform;
		control.btnReload = Obj<UIButtonFPSReload>("Button_Reload", c).transform;
		control.btnJump = Obj<UIButtonFPSJump>("Button_Jump", c).transform;
		control.btnJoyStick = Obj("JoyStick", c).transform;
		control.btnSniperZoom = Obj<UIButtonFPSSniper>("Button_SniperZoom", c).transform;
		control.btnBurstMode = Obj<UIButtonFPSUltimateKey>("Button_BurstMode", c).transform;
		control.btnBurstSprite = control.btnBurstMode.gameObject.AddComponent<UISprite>();
		control.swapGun.button = Button("Swap_Gun", c, gm, "UISwapContol", "Swap_Gun").transform;
		control.swapGun.spriteGun = Obj<UISprite>("Sprite_Gun", control.swapGun.button);
		control.swapGun.objName = Obj<UILabel>("Label_Name", control.swapGun.button);
		control.swapGun.bulletSlider = Obj<UISlider>("Slider_Bullet", control.swapGun.button);
		control.swapGun.bulletInMagazine = Obj<UILabel>("Label_BulletInMagazine", control.swapGun.button);
		control.swapGun.bulletLeft = Obj<UILabel>("Label_BulletLeft", control.swapGun.button);
		control.swapMelee.button = Button("Swap_Melee", c, gm, "UISwapContol", "Swap_Melee").transform;
		control.swapMelee.spriteMelee = Obj<UISprite>("Sprite_Melee", control.swapMelee.button);
		// The array is made here with exactly two slots, matched by index to the consumes names: 0
		// is the bomb (Mark_Grenade), 1 the medical item (Mark_PainKiller).
		control.swapConsume = new GameManager.UISwapConsume[2];
		string[] consumes = { "Swap_Bomb", "Swap_Medical" };
		for (int i = 0; i < 2; i++)
		{
			GameManager.UISwapConsume slot = control.swapConsume[i] = new GameManager.UISwapConsume();
			slot.button = Button(consumes[i], c, gm, "UISwapContol", consumes[i]).transform;
			slot.spriteConsume = Obj<UISprite>("Sprite", slot.button);
			slot.spriteConsume.spriteName = i == 0 ? "Mark_Grenade" : "Mark_PainKiller";
			slot.amount = Obj<UILabel>("Label_Amount", slot.button);
			slot.limit = Obj<UILabel>("Label_Limit", slot.button);
		}
		gm.panelUserCrossHair.panel = Obj("Panel_CrossHair", root);
		// The crosshair panel stays active while its scope child starts hidden.
		gm.panelUserCrossHair.scope = Off(Obj<UISprite>("Scope", gm.panelUserCrossHair.panel.transform).gameObject);
		gm.panelUserCrossHair.scope.GetComponent<UISprite>().spriteName = "Scope";
		gm.panelMultiPlayMissionTeamMatch.panel = Off(Obj("Panel_TeamMatch", root));

		// pause, and the in-game options (no language: that is set in the main menu)
		gm.panelPause.panel = Off(Obj("Panel_Pause", root));
		foreach (string b in new[] { "Button_Resume", "Button_Option", "Button_Exit" }) Button(b, gm.panelPause.panel.transform, gm, "UIInteraction", b);
		gm.panelOption.panel = Off(Obj("Panel_Option", root));
		Transform option = gm.panelOption.panel.transform;
		Button("Button_Back", option, gm, "UIInteraction", "Button_Back");
		om.optionSensitivity = Slider("Option_Sensitivity", option, om, "SetOptionSensitivity");
		om.optionAutoFire = Toggle("Option_AutoFire", option, om, "SetOptionAutoFire", false);
		om.optionLeftControl = Toggle("Option_LeftControl", option, om, "SetOptionLeftControl", true);
		om.optionInventCam = Toggle("Option_InvertCam", option, om, "SetOptionInvertCam", true);
		om.optionShowBlood = Toggle("Option_ShowBlood", option, om, "SetOptionShowBlood", true);
		om.optionShowDamage = Toggle("Option_ShowDamage", option, om, "SetOptionShowDamage", true);
		om.optionVolumeSFX = Slider("Option_VolumeSFX", option, om, "SetOptionVolumeSFX");
		om.optionVolumeBGM = Slider("Option_VolumeBGM", option, om, "SetOptionVolumeBGM");

		// the result: the banner, then the view with the match's takings and the way out
		GameManager.PanelResult result = gm.panelResult;
		result.panel = Off(Obj("Panel_Result", root));
		result.missionClear = Off(Obj("MissionClear", result.panel.transform));
		result.missionFailed = Off(Obj("MissionFailed", result.panel.transform));
		result.resultView = Off(Obj("ResultView", result.panel.transform));
		Transform view = result.resultView.transform;
		result.getGold = Obj<UILabel>("Label_Gold", view);
		result.getGem = Obj<UILabel>("Label_Gem", view);
		result.getScroll = Obj<UILabel>("Label_Scroll", view);
		result.getRewardStage = Obj<UILabel>("Label_RewardStage", view);
		result.getRewardAds = Obj<UILabel>("Label_RewardAds", view);
		result.killCnt = Obj<UILabel>("Label_Kill", view);
		result.headshotCnt = Obj<UILabel>("Label_HeadShot", view);
		result.liveTime = Obj<UILabel>("Label_Time", view);
		result.getExp = Obj<UILabel>("Label_Exp", view);
		// Button_FreeGem calls Show on the GameManager with no arguments.
		result.freeGemButton = Button("Button_FreeGem", view, gm, "Show").gameObject;
		Button("Button_Exit", view, gm, "UIInteraction", "Button_Exit");
		result.FX_MissionSuccess = Clip("MissionSuccess");
		result.FX_MissionFailed = Clip("MissionFailed");
		result.FX_FreeGem = Clip("FreeGem");

		gm.panelEffect.panel = Off(Obj("Panel_Effect", root));
		gm.panelEffect.headshot = Obj<Animation>("HeadShot", gm.panelEffect.panel.transform);
		gm.panelEffect.headshot.AddClip("HeadShot", 1);
		gm.panelWarning.panel = Obj<RootWarningUI>("Panel_Warning", root).gameObject;
		// An empty array, not null; with enemies the object and gm are handed to MonsterScene
		// below.
		gm.panelWarning.prefab = new GameObject[0];

		// the world: where the player starts, the camera of the online match's end, the ground
		Obj<SpawnPointPlayer>("SpawnPointPlayer");
		Obj<Camera>("WorldCamera").gameObject.tag = "WorldCamera";
		BoxCollider ground = Obj<BoxCollider>("Ground");
		// A 200 by 1 by 200 box centred at y = -0.5 puts its top face at y = 0 (-0.5 + 1 / 2).
		ground.size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		// StageObjects(false) skips MonsterScene; as a void partial method, the call is compiled
		// away when no part of Scenes implements it.
		if (enemies) MonsterScene(root, gm);
		return gm;
	}

	/// <summary>
	/// Returns the same object so a creation can be hidden inline.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		// The second argument is 1.5 for Reload, 1 for Run and Use, 0.5 otherwise, and the third
		// is true only for Run; e.g. Hold, Shoot, Reload, Attack give 0.5, 0.5, 1.5, 0.5.
		foreach (string clip in clips) anim.AddClip(clip, clip == "Reload" ? 1.5f : clip == "Run" || clip == "Use" ? 1 : 0.5f, clip == "Run");
		return anim;
	}

	// ---------------------------------------------------------------- prefabs
	/// <summary>
	/// The player: the controller and motor, network sync, health, the hit arrow and flash; hit boxes
	/// tagged Body and Head, the pick-up trigger tagged Magnet, the view (WeaponRoot, PlayerCam tagged
	/// MainCamera, the weapon camera kickGO2 and the hand slot), the model with its slots.
	/// </summary>
	static GameObject PlayerPrefab()
	{
		GameObject player = Obj("Player");
		player.tag = "Player";
		// its body, as a CharacterController: what trigger zones and Jamba's blast find by the Player tag
		player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		player.AddComponent<Rigidbody>().isKinematic = true;
		PhotonView view = player.AddComponent<PhotonView>();
		FPSController fc = player.AddComponent<FPSController>();
		// The controller starts disabled in the prefab.
		fc.enabled = false;
		fc.FPSControl = player.AddComponent<FPSMotor>();
		AnimController anim = player.AddComponent<AnimController>();
		MultiPlayPlayer sync = player.AddComponent<MultiPlayPlayer>();
		sync.controller = fc;
		sync.animController = anim;
		// The PhotonView observes MultiPlayPlayer, which holds the controller and the animation
		// controller it syncs.
		view.observed = sync;
		OnHealth health = player.AddComponent<OnHealth>();
		MultiPlayUserInfo userInfo = player.AddComponent<MultiPlayUserInfo>();
		// The hit arrow, hit screen and death effect are root objects, not children of the player,
		// so they are registered as prefabs on their own and keep their layer when the loop at the
		// end sets the player's.
		GameObject arrow = Obj<HitArrow>("HitArrow").gameObject;
		arrow.GetComponent<HitArrow>().arrow = Obj<UISprite>("Arrow", arrow.transform);
		arrow.AddComponent<AutoDestroy>();
		player.AddComponent<InteractionHitArrow>().prefab = Engine.RegisterPrefab("UI/HitArrow", arrow);
		GameObject flash = Obj<HitScreen>("HitScreen").gameObject;
		Obj<UISprite>("Red", flash.transform);
		flash.AddComponent<AutoDestroy>();
		player.AddComponent<InteractionHitScreen>().prefab = Engine.RegisterPrefab("UI/HitScreen", flash);

		GameObject magnet = Obj("Magnet", player.transform);
		magnet.tag = "Magnet";
		magnet.AddComponent<SphereCollider>().isTrigger = true;
		magnet.GetComponent<SphereCollider>().radius = 1.5f;
		// The trigger child has its own kinematic Rigidbody, so Unity reports its contacts apart
		// from the player's capsule.
		magnet.AddComponent<Rigidbody>().isKinematic = true;
		foreach (string part in new[] { "Body", "Head" })
		{
			// Each box is tagged with its own name; the Body spans y 0.4 to 1.6 and the Head y
			// 1.55 to 1.85, overlapping by 0.05.
			BoxCollider box = Obj<BoxCollider>(part, player.transform);
			box.gameObject.tag = part;
			box.center = part == "Body" ? new Vector3(0, 1, 0) : new Vector3(0, 1.7f, 0);
			box.size = part == "Body" ? new Vector3(0.6f, 1.2f, 0.4f) : new Vector3(0.3f, 0.3f, 0.3f);
		}

		fc.WeaponRoot = Obj("WeaponRoot", player.transform).transform;
		// WeaponRoot sits at eye height, 1.6 above the player's origin, and carries the camera,
		// the weapon camera and the hand slot.
		fc.WeaponRoot.localPosition = new Vector3(0, 1.6f, 0);
		anim.environmentAnim = Anim(fc.WeaponRoot.gameObject, "JumpDown");
		Camera cam = Obj<Camera>("PlayerCam", fc.WeaponRoot);
		cam.gameObject.tag = "MainCamera";
		cam.fieldOfView = 70;
		Anim(cam.gameObject, "Death");
		// PlayerCam and the WeaponCamera under it start inactive.
		fc.PlayerCam = Off(cam.gameObject).transform;
		fc.kickGO2 = Off(Obj<Camera>("WeaponCamera", fc.PlayerCam).gameObject).transform;
		// The hand slot is a child of PlayerCam, so a held item follows the view; its DelayEffect
		// gets the controller back.
		fc.FPSMounted.slotHand = Obj<DelayEffect>("Hand", fc.PlayerCam).transform;
		fc.FPSMounted.slotHand.GetComponent<DelayEffect>().fpsController = fc;

		Transform model = Obj("Model", player.transform).transform;
		model.gameObject.AddComponent<MeshRenderer>();
		model.gameObject.AddComponent<MultiPlaySkin>();
		fc.skinMeshRenderer = Obj<SkinnedMeshRenderer>("Mesh", model);
		anim.playerUpperBody = Anim(Obj("UpperBody", model), "Run");
		anim.playerBody = Anim(Obj("LowerBody", model), "Run");
		fc.FPSMounted.slotHead = Obj("Slot_Head", model).transform;
		fc.FPSMounted.slotFace = Obj("Slot_Face", model).transform;
		fc.FPSMounted.slotBack = Obj("Slot_Back", model).transform;
		fc.FPSMounted.slotFoot = new[] { Obj("Slot_Foot_L", model).transform, Obj("Slot_Foot_R", model).transform };
		// The name tag's target is the head slot.
		userInfo.target = fc.FPSMounted.slotHead;

		health.playerShield = Off(Obj<ShieldDuration>("Shield", player.transform).gameObject);
		health.playerShield.GetComponent<ShieldDuration>().effect = new Material();
		GameObject death = Obj("PlayerDeath");
		death.AddComponent<AutoDestroy>();
		// The death effect is registered as a prefab and kept on OnHealth, not left under the
		// player.
		health.playerDeath = Engine.RegisterPrefab("Effect/PlayerDeath", death);

		// Passing true includes inactive objects and the root itself, so every part, even the
		// hidden cameras and shield, moves to MineObject; it runs last so each object made above
		// is covered.
		foreach (Transform t in player.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = MineObject;
		return player;
	}

	/// <summary>A held weapon of that name: its class, sound, animation clips and muzzle, the values of its
	/// Ref_Weapon row (code,damage,distance,attackPerSec,bulletPerClip,bulletLeft,kickUpside,kickSideways,
	/// baseHIP,maxHIP,increaseTime,decreaseTime), and the hit effects its class names.</summary>
	static GameObject WeaponPrefab(string objName, string[] row, Dictionary<string, GameObject> effects)
	{
		// Parsing with the invariant culture reads "0.5" the same on any device culture; column 1
		// (damage) is never read here.
		Func<int, float> f = i => float.Parse(row[i], System.Globalization.CultureInfo.InvariantCulture);
		GameObject go = Obj(objName + "_FPS");
		go.layer = MineFPS;
		go.AddComponent<PhotonView>();
		// objName must name a class in Weapon's assembly, and the cast requires that class to
		// derive from Weapon.
		Weapon w = (Weapon)go.AddComponent(typeof(Weapon).Assembly.GetType(objName));
		w.objName = objName;
		w.anim = Anim(go, "Hold", "Shoot", "Reload", "Attack");
		w.audio = go.AddComponent<AudioSource>();
		w.shootSound = Clip(objName + "_Shoot");
		w.reloadSound = Clip(objName + "_Reload");
		w.muzzle = Obj<MeshRenderer>("Muzzle", go.transform);
		w.hitLayerMask = hitMask;
		w.distance = f(2);
		// Column 3 is attacks per second, turned into seconds per shot: 10 gives 0.1; 0 gives
		// float infinity, not an exception.
		w.fireRate = 1 / f(3);
		// The cast truncates: 30.9 becomes 30.
		w.bulletPerClip = (int)f(4);
		// Column 5 sets both the ammo held and bulletPerWeapon.
		w.bulletLeft = w.bulletPerWeapon = (int)f(5);
		w.KickUpside = f(6);
		w.KickSideways = f(7);
		w.baseInaccuracyHIP = f(8);
		w.maxInaccuracyHIP = f(9);
		w.inaccuracyIncreaseOverTime = f(10);
		w.inaccuracyDecreaseOverTime = f(11);
		// This block must follow the Ref_Weapon values, which it replaces; the kicks and
		// maxInaccuracyHIP keep the row's values.
		if (w is PAMPAS)
		{
			// It starts in Auto mode, with the values its Ultimate gives that mode.
			w.fireRate = 0.08f;
			w.baseInaccuracyHIP = 1.2f;
			w.inaccuracyIncreaseOverTime = 0.475f;
			w.inaccuracyDecreaseOverTime = 0.1f;
		}
		// The class is sorted by its public fields: one with delaySync counts as melee and gets no
		// crosshair.
		bool melee = w.GetType().GetField("delaySync") != null;
		w.showCrosshair = !melee;
		w.canAutoFire = w.GetType().GetField("canZoom") == null;   // the sniper rifles fire from their zoom button
		// SetValue with a boxed float requires delaySync to be a float field.
		if (melee) w.GetType().GetField("delaySync").SetValue(w, 0.2f);
		// A class gets an effect only for each public field named sparkle + kind, e.g.
		// sparkleBlood gets effects["Sparkle_Blood"]; a class with none of them gets no effect.
		foreach (string fx in new[] { "Blood", "Bullet", "Smash", "Shield" })
			if (w.GetType().GetField("sparkle" + fx) != null) w.GetType().GetField("sparkle" + fx).SetValue(w, effects["Sparkle_" + fx]);
		return go;
	}

	/// <summary>A held consumable: the Grenade throws the grenade object from ThrowPos, the PainKiller heals.</summary>
	static GameObject ConsumePrefab(string objName)
	{
		GameObject go = Obj(objName + "_FPS");
		go.layer = MineFPS;
		go.AddComponent<PhotonView>();
		// As with weapons, objName must name a class in Consume's assembly that derives from
		// Consume.
		Consume consume = (Consume)go.AddComponent(typeof(Consume).Assembly.GetType(objName));
		consume.anim = Anim(go, "Use");
		consume.audio = go.AddComponent<AudioSource>();
		consume.useSound = Clip(objName + "_Use");
		// Grenade is tested first; every other consumable falls to the PainKiller cast, which
		// throws InvalidCastException for any class that is neither.
		Grenade grenade = consume as Grenade;
		if (grenade != null)
		{
			grenade.delayOffset = 0.5f;
			grenade.throwPos = Obj("ThrowPos", go.transform).transform;
			grenade.throwPos.localPosition = new Vector3(0, 0, 0.5f);
			GameObject thrown = Obj(objName + "_Object");
			// Layer 2 is left out of hitMask, so shots pass the player's own thrown grenade.
			thrown.layer = 2;
			thrown.AddComponent<SphereCollider>().radius = 0.1f;
			// A non-kinematic Rigidbody, unlike the player's, so physics moves the thrown object.
			thrown.AddComponent<Rigidbody>();
			ObjectExplode explode = thrown.AddComponent<ObjectExplode>();
			explode.objName = objName;
			explode.explodeEffect = Off(Obj("Explosion", thrown.transform));
			explode.audio = thrown.AddComponent<AudioSource>();
			explode.explosionSound = Clip("Explosion");
			// An objName X registers its thrown object at Effect/X_Object.
			grenade.obj = Engine.RegisterPrefab("Effect/" + thrown.name, thrown);
		}
		else ((PainKiller)consume).delayOffset = 0.5f;
		return go;
	}
}
