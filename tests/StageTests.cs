/*
 * Starts stage 1-1 from a prepared save and checks play in it: shooting, reloading, melee,
 * grenades, painkillers, movement, damage, results, pause and spread. Stage writes a fixed
 * loadout, lets the test's lambda change it, saves it, loads the stage through LoadScene and turns
 * off monster spawning unless asked otherwise, then returns the GameManager. Target puts a tagged
 * BoxCollider on the player's line of sight and adds up the damage that reaches its TakeDamage
 * RPC. The tests act through Play.Do commands to press, release and click buttons, set axes and
 * wait, then read GameManager.Instance, the FPSController and HUD labels.
 */
using System;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>A saved game (AV48 mounted beside the new player's pistol and bayonet, 3 grenades and 3
	/// painkillers; then changed by save) sent into the stage as the world panel does; alone, no enemies spawn.</summary>
	internal static GameManager Stage(Action<DataManager> save = null, bool alone = true)
	{
		// A fresh save file, then a short wait before the DataManager is read and edited.
		Play.Fresh();
		Play.Do("wait 0.1");
		DataManager dm = Play.DM;
		dm.startMode = false;
		// Overwrites the primary mount; the secondary and melee keep what the new save already
		// holds.
		dm.gameData.userMountInfo.primary = 10010401;
		dm.gameData.userMountInfo.consume[0] = 42010001;
		dm.gameData.userMountInfo.consume[1] = 42060001;
		dm.gameData.userInventory.bomb[0].amount = 3;
		dm.gameData.userInventory.medical[0].amount = 3;
		dm.selectStage.stageIdx = 10101;
		dm.selectStage.episode = 1;
		dm.selectStage.stage = 1;
		dm.selectStage.difficult = 1;
		if (save != null) save(dm);
		// The save is written before the scene change, so the lambda's changes go with it.
		dm.SaveData();
		// The scene name comes from the stage table row for stageIdx 10101, and LoadScene then
		// goes on to it.
		dm.nextScene = DBTableManager.Instance.defineStage[dm.selectStage.stageIdx].sceneName;
		Application.LoadLevel("LoadScene");
		Play.Do("wait 3");
		// Disabled after the 3 s wait, since the spawner is reached through GameManager.Instance
		// in the loaded stage.
		if (alone) GameManager.Instance.monsterSpawner.enabled = false;
		return GameManager.Instance;
	}

	static FPSController Controller { get { return GameManager.Instance.controller; } }
	static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
	static bool Active(string path) { return Host.Find(path) != null; }

	/// <summary>Something to shoot at, ahead of the player's eyes: a view of the local player (as a
	/// monster is offline) with one collider tagged part, recording the damage it is sent.</summary>
	class Target : MonoBehaviour
	{
		/// <summary>
		/// Adds up every hit, so several hits on one target accumulate.
		/// </summary>
		public float damage;
		/// <summary>
		/// Holds only the flag of the last hit.
		/// </summary>
		public bool head;

		[PunRPC]
		void TakeDamage(float damage, bool head, int sender, string objName) { this.damage += damage; this.head = head; }

		public static Target At(float z, string part)
		{
			GameObject go = new GameObject("Target");
			// Allocates a PhotonView ID for this target.
			go.AddComponent<PhotonView>().viewID = PhotonNetwork.AllocateViewID();
			GameObject box = new GameObject(part);
			// The child's name and tag are both the part, so "Head" and "Body" hits can be told
			// apart.
			box.tag = part;
			box.transform.SetParent(go.transform);
			box.AddComponent<BoxCollider>();
			// Placed at height 1.6 on the z axis, z metres ahead of the player's starting point.
			go.transform.position = new Vector3(0, 1.6f, z);
			return go.AddComponent<Target>();
		}
	}

	[Fact]
	public void TheStageStartsWithItsMissionThePlayersLoadoutAndTheHud()
	{
		// The helmet and skin mounted here give the shield 20 and health 120 checked below.
		Stage(dm => { dm.gameData.userMountInfo.head = 21010001; dm.gameData.userMountInfo.skin = 30000002; });
		Assert.Equal("Stage_1_1", Application.loadedLevelName);
		Assert.Equal("10", Text("MissionType1/Label_ZombieCount"));
		Assert.Equal("MissionType_Desc_1", GameManager.Instance.panelDesc.desc.key);
		Assert.True(Active("Panel_UserControl") && Active("Panel_UserInfo"));

		FPSController fc = Controller;
		Assert.True(fc.enabled && Camera.main.transform == fc.PlayerCam);
		Assert.Equal(FPSController.HandType.Primary, fc.handType);
		Assert.True(fc.currentWeapon is AV48 && fc.currentWeapon.gameObject.activeSelf);
		// Weapons hold primary, secondary and melee in that order.
		Assert.Equal(new[] { "AV48", "Qlock18", "Bayonet" }, Array.ConvertAll(fc.Weapons, w => w.objName));
		// AV48 at its default level has 45 power.
		Assert.Equal(45, fc.currentWeapon.weaponPower);
		// The grenade amount is 200; the grenade test's 154 damage is traced from it.
		Assert.Equal(200, fc.FPSMounted.consume[0].GetComponent<Grenade>().amount);
		Assert.Equal(1, fc.FPSMounted.slotHead.childCount);

		Assert.Equal("20", Text("Slider_Shield/Label"));
		Assert.Equal("120", Text("Slider_Health/Label"));
		Assert.Equal("AV48", Text("Swap_Gun/Label_Name"));
		Assert.Equal("30", Text("Swap_Gun/Label_BulletInMagazine"));
		// Magazine 30 and 120 left for the AV48.
		Assert.Equal("120", Text("Swap_Gun/Label_BulletLeft"));
		Assert.Equal("Mark_Bayonet", Host.Find("Swap_Melee/Sprite_Melee").GetComponent<UISprite>().spriteName);
		Assert.Equal("3", Text("Swap_Bomb/Label_Amount"));
		// Two grenades and one painkiller a life, while the inventory holds 3 of each.
		Assert.Equal("2", Text("Swap_Bomb/Label_Limit"));
		Assert.Equal("1", Text("Swap_Medical/Label_Limit"));
	}

	[Fact]
	public void FireShootsAtTheFireRateReloadsFromWhatIsLeftAndStopsWithoutAmmo()
	{
		Stage();
		Weapon gun = Controller.currentWeapon;
		// 35 left is one full magazine plus 5.
		gun.bulletLeft = 35;
		Play.Do("press Button_Fire", "wait 1");
		Assert.Equal(21, (int)gun.bulletInMagazine);    // 9 shots a second
		// The bullet slider reads magazine over capacity: 21 / 30 = 0.7.
		Assert.Equal(0.7f, GameManager.Instance.panelUserControl.swapGun.bulletSlider.value, 2);
		Play.Do("wait 2.4");
		// At 3.4 s about 30 shots have gone and the reload has begun on its own.
		Assert.Equal(0, (int)gun.bulletInMagazine);
		Assert.True(Controller.reload);
		Play.Do("wait 1.6");
		Assert.Equal(30, (int)gun.bulletInMagazine);
		// The reload takes a full 30 from 35, leaving 5.
		Assert.Equal(5, (int)gun.bulletLeft);
		Assert.Equal("5", Text("Swap_Gun/Label_BulletLeft"));
		Assert.False(Controller.FPSTouch.WindowFireBtnPressed);     // the press went into the reload

		Play.Do("press Button_Reload", "release Button_Reload", "wait 2");
		Assert.Equal(5, (int)gun.bulletLeft);                     // a full magazine takes nothing
		// About 0.5 s of fire spends 5 rounds, which the reload then refills from the 5 left,
		// leaving 0.
		Play.Do("release Button_Fire", "press Button_Fire", "wait 0.5", "release Button_Fire");
		Play.Do("press Button_Reload", "release Button_Reload", "wait 1");
		// After 1 s the reload is still under way; it ends by 1.6 s.
		Assert.True(Controller.reload);
		Play.Do("wait 0.6");
		Assert.Equal(30, (int)gun.bulletInMagazine);
		Assert.Equal(0, (int)gun.bulletLeft);

		Play.Do("press Button_Fire", "wait 4", "release Button_Fire", "press Button_Fire", "wait 1");
		Assert.Equal(0, (int)gun.bulletInMagazine);
		// With an empty magazine and nothing left, the held trigger neither fires nor starts a
		// reload.
		Assert.False(Controller.reload);
		// 30 from the first magazine, 5 from the short burst and 30 from the last.
		Assert.Equal(30 + 30 + 5, (int)GameManager.Instance.playDataRecord.useBullet);
	}

	[Fact]
	public void ShotsAndMeleeHurtWhatIsInTheCrosshairByTheWeaponsLevelAndTheHeadTwice()
	{
		Stage(dm => dm.gameData.userInventory.primary.rifle[0].level = 2);
		// A level 2 rifle gives 54 power instead of 45.
		Assert.Equal(54, Controller.currentWeapon.weaponPower);   // Ref_Weapon lv2
		Target body = Target.At(5, "Body");
		Play.Do("press Button_Fire", "wait 0.05", "release Button_Fire");
		// Damage is allowed up to 1% below the weapon's power.
		Assert.InRange(body.damage, 54 * 0.99f, 54);
		Assert.False(body.head);
		UnityEngine.Object.Destroy(body.gameObject);

		Target head = Target.At(5, "Head");
		Play.Do("wait 0.2", "press Button_Fire", "wait 0.05", "release Button_Fire");
		// A head hit counts twice the power.
		Assert.InRange(head.damage, 2 * 54 * 0.99f, 2 * 54);
		Assert.True(head.head);
		Assert.Equal(body.damage + head.damage, (float)GameManager.Instance.playDataRecord.damageGiven, 2);

		Target near = Target.At(1.5f, "Body");
		// Clicking Swap_Melee puts the bayonet in hand for the next press.
		Play.Do("click Swap_Melee", "press Button_Fire", "wait 0.3", "release Button_Fire");
		Assert.InRange(near.damage, 35 * 0.99f, 35);              // the bayonet reaches 2 m
		// The two earlier shots left the AV48 at 30 − 2 = 28.
		Assert.Equal(28, (int)Controller.Weapons[0].bulletInMagazine);        // a blade uses no bullets
	}

	[Fact]
	public void WithAutoFireTheFireButtonHidesAndTheGunFiresAtWhatIsInTheCrosshair()
	{
		Stage(dm => dm.gameOption.autoFire = true);
		// With auto fire on, the fire button is hidden and nothing fires while the crosshair is
		// empty.
		Assert.False(Active("Button_Fire"));
		Play.Do("wait 0.5");
		Assert.Equal(30, (int)Controller.currentWeapon.bulletInMagazine);
		Target target = Target.At(10, "Body");
		Play.Do("wait 0.2");
		Assert.True(target.damage > 0);
		// Two rounds went into the target in 0.2 s.
		Assert.Equal(28, (int)Controller.currentWeapon.bulletInMagazine);
	}

	[Fact]
	public void TheSwapButtonsSwitchHandsAndIcons()
	{
		Stage();
		FPSController fc = Controller;
		Play.Do("click Swap_Melee");
		Assert.Equal(FPSController.HandType.Melee, fc.handType);
		// lastHandType keeps the gun to return to.
		Assert.Equal(FPSController.HandType.Primary, fc.lastHandType);
		Assert.False(fc.FPSMounted.primary.activeSelf);
		Assert.True(fc.FPSMounted.melee.activeSelf);
		// While the melee weapon is in hand, the melee button shows the gun's icon.
		Assert.Equal("Mark_AV48", Host.Find("Swap_Melee/Sprite_Melee").GetComponent<UISprite>().spriteName);
		Play.Do("click Swap_Melee");
		Assert.Equal(FPSController.HandType.Primary, fc.handType);
		Assert.Equal("Mark_Bayonet", Host.Find("Swap_Melee/Sprite_Melee").GetComponent<UISprite>().spriteName);

		Play.Do("click Swap_Gun");
		Assert.Equal(FPSController.HandType.Secondary, fc.handType);
		Assert.True(fc.currentWeapon is Qlock18 && fc.currentWeapon.gameObject.activeSelf);
		Assert.Equal("Mark_Qlock18", Host.Find("Swap_Gun/Sprite_Gun").GetComponent<UISprite>().spriteName);
		// Qlock18 has 100 rounds left.
		Assert.Equal("100", Text("Swap_Gun/Label_BulletLeft"));
		Play.Do("click Swap_Gun");
		Assert.Equal(FPSController.HandType.Primary, fc.handType);
		Assert.Equal("AV48", Text("Swap_Gun/Label_Name"));

		Play.Do("click Swap_Melee", "click Swap_Bomb", "wait 3");      // a grenade from the melee hand
		// A grenade thrown from the melee hand returns to the melee hand.
		Assert.Equal(FPSController.HandType.Melee, fc.handType);
		Play.Do("click Swap_Gun");
		Assert.Equal(FPSController.HandType.Primary, fc.handType);
		// Swap_Gun from melee goes back to the primary.
		Assert.True(fc.currentWeapon.gameObject == fc.FPSMounted.primary);
	}

	[Fact]
	public void GrenadesAndPainkillersSpendTheInventoryAndTheLimitsOfALife()
	{
		GameManager gm = Stage(dm => dm.gameData.userMountInfo.head = 21010001);
		DataManager dm = Play.DM;
		OnHealth health = gm.player.GetComponent<OnHealth>();
		Target target = Target.At(8, "Body");
		Play.Do("click Swap_Bomb");
		Assert.Equal(FPSController.HandType.Bomb, Controller.handType);
		Play.Do("wait 1.1");
		// The hand returns to the primary 1.1 s after the throw starts.
		Assert.Equal(FPSController.HandType.Primary, Controller.handType);   // back after the throw
		Assert.Equal(2, (int)dm.gameData.userInventory.bomb[0].amount);
		// The throw takes one from the inventory (3 to 2) and one from the life limit (2 to 1).
		Assert.Equal("1", Text("Swap_Bomb/Label_Limit"));
		Play.Do("wait 1.5");
		Assert.Equal(154, target.damage);          // it lands 7.25 m ahead, 1.13 m from the box: 200 × (1 - 1.13/5); the owner is spared
		// The player's health stays at 100 after the blast.
		Assert.Equal(100, health.Health);

		Play.Do("click Swap_Bomb", "wait 1.1", "click Swap_Bomb", "wait 1.1");
		// With the limit at 0, the third throw spends nothing.
		Assert.Equal(1, (int)dm.gameData.userInventory.bomb[0].amount);     // two a life
		Assert.Equal("0", Text("Swap_Bomb/Label_Limit"));

		// The shield of 20 takes the first 20, so health falls 40 to 60.
		health.OnDamage(60, target.transform);
		Play.Do("click Swap_Medical", "wait 1.1");
		Assert.Equal(100, health.Health);
		Assert.Equal(10, health.Shield);           // 50 heals 40, and 10 goes to the shield
		Assert.Equal("10", Text("Slider_Shield/Label"));
		// The painkiller takes one from the inventory, 3 to 2.
		Assert.Equal(2, (int)dm.gameData.userInventory.medical[0].amount);
		Play.Do("click Swap_Medical", "wait 1.1");
		Assert.Equal(2, (int)dm.gameData.userInventory.medical[0].amount);  // one a life
		// The second painkiller is refused and the hand is back on the primary.
		Assert.Equal(FPSController.HandType.Primary, Controller.handType);
	}

	[Fact]
	public void PampasUltimateTogglesBurstAndAuto()
	{
		Stage(dm => dm.gameData.userMountInfo.primary = 10010403);
		PAMPAS gun = (PAMPAS)Controller.currentWeapon;
		Assert.True(Active("Button_BurstMode"));
		Play.Do("press Button_Fire", "wait 0.5", "release Button_Fire");
		// In Auto the first round fires at once, then one each 0.08 s: 7 in 0.5 s.
		Assert.Equal(30 - 7, (int)gun.bulletInMagazine);    // Auto: one round each 0.08 s
		Play.Do("press Button_BurstMode", "release Button_BurstMode");
		Assert.Equal(PAMPAS.WeaponMode.Burst, gun.weaponMode);
		Assert.Equal("UI_Btn_PAMPAS", Host.Find("Button_BurstMode").GetComponent<UISprite>().spriteName);
		Play.Do("press Button_Fire", "wait 0.8", "release Button_Fire");
		// Two bursts of three fit in 0.8 s: 23 − 6 = 17.
		Assert.Equal(23 - 6, (int)gun.bulletInMagazine);    // Burst: three rounds each 0.55 s
		Play.Do("press Button_BurstMode");
		// Pressing again returns to Auto and its 0.08 s rate.
		Assert.Equal(PAMPAS.WeaponMode.Auto, gun.weaponMode);
		Assert.Equal(0.08f, gun.fireRate);
	}

	[Fact]
	public void TheSniperRifleZoomsWhileHeldAndFiresOnRelease()
	{
		Stage(dm => dm.gameData.userMountInfo.primary = 10010601);
		SNR7 gun = (SNR7)Controller.currentWeapon;
		Camera cam = Controller.PlayerCam.GetComponent<Camera>();
		// The sniper rifle hides the fire button; the zoom button fires instead.
		Assert.False(Active("Button_Fire"));
		Target target = Target.At(20, "Head");
		Play.Do("press Button_SniperZoom", "wait 0.3");
		Assert.True(Active("Panel_CrossHair/Scope"));
		Assert.Equal(10, cam.fieldOfView);
		Assert.Equal(Controller.SensitivitySniper, Controller.Sensitivity);
		// While zoomed the scope shows, the field of view drops to 10, sniper sensitivity applies
		// and kickGO2 is hidden.
		Assert.False(Controller.kickGO2.gameObject.activeSelf);
		Assert.Equal(5, (int)gun.bulletInMagazine);
		Play.Do("release Button_SniperZoom", "wait 0.1");
		// Release fires one round from 5 and undoes the zoom.
		Assert.Equal(4, (int)gun.bulletInMagazine);
		// A head hit doubles the rifle's 150.
		Assert.InRange(target.damage, 2 * 150 * 0.99f, 2 * 150);
		Assert.False(Active("Panel_CrossHair/Scope"));
		Assert.Equal(70, cam.fieldOfView);
		Assert.Equal(Controller.SensitivityNormal, Controller.Sensitivity);
	}

	[Fact]
	public void ThePadsMoveAndTurnThePlayerAndJumpComesDown()
	{
		Stage(dm => dm.gameOption.invertCam = true);
		Transform player = GameManager.Instance.player.transform;
		Play.Do("axis Vertical 1", "wait 1", "axis Vertical 0");
		// One second of full forward moves about 4 units, to one decimal place.
		Assert.Equal(4, player.position.z, 1);
		Assert.Equal(AnimState.Run, player.GetComponent<AnimController>().animState);
		Play.Do("axis Mouse X 1", "wait 0.5", "axis Mouse X 0", "axis Mouse Y 1", "wait 0.1", "axis Mouse Y 0");
		// Half a second of full Mouse X turns 0.5 × 3.5 × 20 = 35 degrees.
		Assert.Equal(0.5f * 3.5f * 20, player.eulerAngles.y, 0);    // sensitivity 0.35 x 10, lookSpeed 20
		Assert.Equal(0.1f * 3.5f * 20, Controller.WeaponRoot.localEulerAngles.x, 0);  // inverted: up looks down
		Play.Do("press Button_Jump", "release Button_Jump", "wait 0.3");
		Assert.True(player.position.y > 0.5f);
		Play.Do("wait 0.5");
		// The player is back on the ground after the jump, and it is recorded once.
		Assert.Equal(0, player.position.y);
		Assert.Equal(1, (int)GameManager.Instance.playDataRecord.actionJumpCnt);
	}

	[Fact]
	public void DamageTakesTheShieldThenHealthAndDeathFailsTheStageWithoutItsReward()
	{
		GameManager gm = Stage(dm => dm.gameData.userMountInfo.head = 21010001);
		DataManager dm = Play.DM;
		OnHealth health = gm.player.GetComponent<OnHealth>();
		Transform from = Target.At(5, "Body").transform;
		health.OnDamage(15, from);
		// The shield of 20 takes all of the first 15, leaving 5.
		Assert.Equal(5, health.Shield);
		Assert.Equal(100, health.Health);
		health.OnDamage(25, from);
		Assert.Equal(0, health.Shield);
		// The next 25 empties the shield's 5 and takes the other 20 from health: 100 → 80.
		Assert.Equal(80, health.Health);
		Assert.Equal("80", Text("Slider_Health/Label"));
		// Each hit adds one hit arrow and one hit screen.
		Assert.Equal(2, InteractionRootHitArrow.go.transform.childCount);
		Assert.Equal(2, InteractionRootHitScreen.go.transform.childCount);

		gm.playDataRecord.gold = 30;
		gm.playDataRecord.exp = 12;
		// 80 more empties health; the player object is turned off and the controls panel hidden.
		health.OnDamage(80, from);
		Assert.False(gm.player.activeSelf);
		Assert.False(Active("Panel_UserControl"));
		Play.Do("wait 0.1");
		Assert.True(Active("Panel_Result/MissionFailed"));
		Play.Do("wait 3");
		// After the failure banner and 3 s, time is stopped and the result view shows.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("ResultView"));
		Assert.Equal("30", Text("ResultView/Label_Gold"));
		// A failed stage pays the match's gold and exp but no stage reward.
		Assert.Equal("0", Text("ResultView/Label_RewardStage"));
		Assert.Equal(30, (int)dm.gameDataACT.gold);
		Assert.Equal(12, (int)dm.gameData.userGameData.exp);
		// The next stage stays locked.
		Assert.Equal(1, (int)dm.gameData.userStageInfo.openStageEpisode1);
	}

	[Fact]
	public void AClearedStagePaysTheMatchAndTheDifficultysRewardUnlocksTheNextAndSaves()
	{
		// Difficulty 2, whose stage reward is 200.
		GameManager gm = Stage(dm => dm.selectStage.difficult = 2);
		gm.playDataRecord.gold = 30;
		gm.playDataRecord.exp = 12;
		gm.playDataRecord.gem = 2;
		gm.playDataRecord.upgradeScroll = 1;
		gm.missionSuccess = true;
		// Setting the state to Over with missionSuccess ends the stage as cleared.
		gm.state = State.Over;
		Play.Do("wait 0.1");
		Assert.True(Active("Panel_Result/MissionClear"));
		Play.Do("wait 3");
		Assert.True(Active("ResultView"));
		Assert.False(Controller.enabled);
		Assert.Equal("200", Text("ResultView/Label_RewardStage"));
		Assert.Equal("x1", Text("ResultView/Label_Scroll"));
		// The stage ran for about 3 s before it ended.
		Assert.Equal("00:03", Text("ResultView/Label_Time"));

		Play.Do("click ResultView/Button_Exit", "wait 3.5");
		Assert.Equal("GameMain", Application.loadedLevelName);
		Play.Restart();
		Play.Do("wait 0.1");
		// Gold is the match's 30 plus the reward 200; the match's 2 gems go to cash.
		Assert.Equal(30 + 200, (int)Play.DM.gameDataACT.gold);
		Assert.Equal(2, (int)Play.DM.gameDataACT.cash);
		Assert.Equal(2, (int)Play.DM.gameDataACT.upgradeScroll);
		Assert.Equal(12, (int)Play.DM.gameData.userGameData.exp);
		// Clearing stage 1 opens the second stage of episode 1.
		Assert.Equal(2, (int)Play.DM.gameData.userStageInfo.openStageEpisode1);
	}

	[Fact]
	public void PauseStopsTimeTheOptionsApplyResumeRestartsAndExitReturnsToTheMenu()
	{
		Stage();
		Play.Do("click Button_Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("Panel_Pause"));
		Assert.False(Active("Panel_UserControl"));
		Play.Do("click Button_Option");
		Assert.True(Active("Panel_Option"));
		// The slider shows 0.35, and Controller.Sensitivity is 10 times the slider.
		Assert.Equal(0.35f, Host.Find("Option_Sensitivity").GetComponent<UISlider>().value, 2);
		Play.Do("press Option_Sensitivity/Button_Right", "click Option_AutoFire");
		// One press on the right button raises it to 0.36, so sensitivity becomes 3.6.
		Assert.Equal(3.6f, Controller.Sensitivity, 2);
		Assert.True(Play.DM.gameOption.autoFire);
		Play.Do("click Button_Back", "click Button_Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Active("Panel_UserControl"));
		// Auto fire turned on in the options hides the fire button once play resumes.
		Assert.False(Active("Button_Fire"));
		Assert.False(Active("Panel_TeamMatch"));

		Play.Do("click Button_Pause", "click Panel_Pause/Button_Exit");
		// Exit from pause restores the time scale before returning to GameMain.
		Assert.Equal(1, Time.timeScale);
		Play.Do("wait 3.5");
		Assert.Equal("GameMain", Application.loadedLevelName);
	}

	[Fact]
	public void SpreadGrowsWithEachShotAndFallsBackWhenTheTriggerIsUp()
	{
		Stage();
		FPSController fc = Controller;   // AV48: base 1, max 10, +0.5 a shot, -0.2 a frame
		Play.Do("wait 0.1");
		// triggerTime is a tenth of the spread: it starts at 0.1.
		Assert.Equal(0.1f, fc.triggerTime, 3);
		Play.Do("press Button_Fire", "wait 0.5");
		// 0.5 s at 9 shots a second is 5 shots: 0.1 + 5 × 0.05 = 0.35.
		Assert.Equal(0.1f + 5 * 0.05f, fc.triggerTime, 3);
		Play.Do("wait 1.5");
		// Held fire reaches the cap of 1.
		Assert.Equal(1, fc.triggerTime, 3);
		Play.Do("release Button_Fire", "wait 0.1");
		// In 0.1 s after release, seven steps of 0.02 lower it to 0.86.
		Assert.Equal(1 - 7 * 0.02f, fc.triggerTime, 3);
		Play.Do("wait 1");
		// It falls back to 0.1 and stays there.
		Assert.Equal(0.1f, fc.triggerTime, 3);
	}
}
