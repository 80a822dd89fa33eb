/*
 * Checks the main menu on a saved game: the wallet and badges, each panel with its camera, the
 * options and their reset groups, the profile and the rank-up chain, stage choice, the ad reward,
 * the back key, the website and feedback mail, and the online button. Menu builds each scene by
 * saving the changes a test wants and restarting, so boot reads them, then waits 3.5 seconds past
 * the loading scene into GameMain. The small helpers read the scene by object path through
 * Host.Find, and MM looks up the MainManager for its camera and button fields.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
	/// <summary>A saved game (changed by save first) started again and taken to the main menu.</summary>
	internal static void Menu(Action<DataManager> save = null)
	{
		// save runs after startMode is cleared and before SaveData, so its changes are in the data
		// the restart reads; with startMode left on, the start would go to the tutorial instead of
		// GameMain.
		Play.Fresh();
		Play.Do("wait 0.1");
		Play.DM.startMode = false;
		if (save != null) save(Play.DM);
		Play.DM.SaveData();
		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal("GameMain", Application.loadedLevelName);
	}

	static GameObject Find(string path) { return Host.Find(path); }
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// A path counts as shown when Host.Find returns an object for it; the closed-panel asserts
	/// depend on a hidden panel not being found.
	/// </summary>
	static bool Active(string path) { return Find(path) != null; }
	/// <summary>
	/// Looked up again on each use, so it always reads the MainManager of the scene now loaded.
	/// </summary>
	static MainManager MM { get { return GameObject.Find("_MainManager").GetComponent<MainManager>(); } }

	[Fact]
	public void TheMenuShowsTheWalletTheNewItemBadgeAndTheNoticeUntilClosed()
	{
		Menu(dm => { dm.gameDataACT.gold = 1234; dm.gameDataACT.cash = 56; dm.gameDataACT.upgradeScroll = 3; dm.gameDataACT.blessedUpgradeScroll = 2; });
		Assert.Equal("1234", Text("Button_Gold/Label_gold"));
		Assert.Equal("56", Text("Button_Cash/Label_cash"));
		Assert.Equal("3", Text("Button_UpScroll/Label_UpScroll"));
		Assert.Equal("2", Text("Button_BUpScroll/Label_BUpScroll"));
		Assert.True(Find("Button_Shop/NewItem").GetComponent<UISprite>().enabled);
		Assert.True(Active("Popup_Notice"));
		// Closing the notice clears the showNotice flag as well as hiding the popup.
		Play.Do("click Popup_Notice/Button_Close");
		Assert.False(Active("Popup_Notice"));
		Assert.False(Play.DM.showNotice);
	}

	[Fact]
	public void EachPanelOpensAndClosesByItsButtonsAndTheCamerasFollow()
	{
		Menu();
		foreach (string panel in new[] { "Shop", "Inventory", "Option", "World" })
		{
			Play.Do("click Button_" + panel);
			Assert.True(Active("Panel_" + panel));
			// Only Inventory and Shop switch cameras, Inventory to playerCam and Shop to shopCam;
			// Option and World keep mainCam, and Back restores mainCam in every case.
			Assert.Equal(panel != "Inventory" && panel != "Shop", MM.mainCam.activeSelf);
			Assert.Equal(panel == "Inventory", MM.playerCam.activeSelf);
			Assert.Equal(panel == "Shop", MM.shopCam.activeSelf);
			Play.Do("click Panel_" + panel + "/Anchor - Top/Button_Back");
			Assert.False(Active("Panel_" + panel));
			Assert.True(MM.mainCam.activeSelf);
		}
	}

	[Fact]
	public void OptionsChangeTheGameOptionAndSurviveARestart()
	{
		Menu();
		// Each press moves a setting one step: the Left presses take both volumes from their 0.85
		// default to 0.84, one Right press on sensitivity ends at 0.36, and one Right press on
		// Language ends on Korean.
		Play.Do("wait 1", "click Button_Option", "press Option_Sensitivity/Button_Right", "press Option_AutoFire/Button_Right", "click Option_LeftControl",
			"click Option_InvertCam", "press Option_Language/Button_Right", "click Option_ShowBlood", "click Option_ShowDamage",
			"press Option_VolumeSFX/Button_Left", "press Option_VolumeBGM/Button_Left");
		// The BGM change reaches the playing audio at once, before any restart.
		Assert.Equal(0.84f, BGMManager.Instance.audio.volume, 3);

		// The values are read back after a restart, so the option panel must have saved them; the
		// widgets are then checked to be set from the loaded options.
		Play.Restart();
		Play.Do("wait 3.5", "click Button_Option");
		GameOption op = Play.DM.gameOption;
		Assert.Equal(0.36f, op.sensitivity, 3);
		Assert.True(op.autoFire && op.leftControl && op.invertCam);
		Assert.Equal("Korean", op.language);
		Assert.False(op.showBlood || op.showDamage);
		Assert.Equal(0.84f, op.volumeSFX, 3);
		Assert.Equal(0.84f, op.volumeBGM, 3);
		Assert.Equal(0.36f, Find("Option_Sensitivity").GetComponent<UISlider>().value, 3);
		Assert.Equal("ON", Text("Option_AutoFire/Label"));
		Assert.Equal("Popup_btn2_option_overay", Find("Option_InvertCam/Background").GetComponent<UISprite>().spriteName);
		Assert.Equal("Korean", Text("Option_Language/Label"));
		Assert.Equal("OFF", Text("Option_ShowBlood/Label"));
	}

	[Fact]
	public void EachResetButtonRestoresOnlyItsGroup()
	{
		Menu();
		Play.Do("click Button_Option", "click Option_AutoFire", "click Option_ShowBlood", "press Option_VolumeBGM/Button_Left");
		GameOption op = Play.DM.gameOption;
		// The control reset turns autoFire off again but leaves showBlood, which belongs to
		// another group.
		Play.Do("click Button_Reset_Control");
		Assert.False(op.autoFire);
		Assert.False(op.showBlood);
		// The game reset restores showBlood but leaves the BGM volume at 0.84 until the sound
		// reset brings back 0.85; the label and the slider follow the restored values.
		Play.Do("click Button_Reset_Game");
		Assert.True(op.showBlood);
		Assert.Equal(0.84f, op.volumeBGM, 3);
		Play.Do("click Button_Reset_Sound");
		Assert.Equal(0.85f, op.volumeBGM, 3);
		Assert.Equal("ON", Text("Option_ShowBlood/Label"));
		Assert.Equal(0.85f, Find("Option_VolumeBGM").GetComponent<UISlider>().value, 3);
	}

	[Fact]
	public void TheProfileShowsTheSavedNameRankAndExp()
	{
		// A rank 3 save with 350 exp offers no rank-up, unlike the default-rank save of the next
		// test with the same exp.
		Menu(dm => { dm.gameData.userGameData.userName = "Tester"; dm.gameData.userGameData.rank = 3; dm.gameData.userGameData.exp = 350; });
		Assert.Equal("Tester", Text("Info_Player/Label_Name"));
		Assert.Equal("rank_03", Find("Info_Player/Sprite_Rank").GetComponent<UISprite>().spriteName);
		Assert.Equal(0.5f, Find("Info_Player/Slider_Exp").GetComponent<UISlider>().value, 3);
		Assert.False(Active("Panel_RankUp"));
	}

	[Fact]
	public void RankUpsPayTheirRewardsAndChainWithTheLeftoverExp()
	{
		// From the default rank 350 exp pays for two rank-ups shown one after the other: 300 is
		// used up, leaving 50 toward the next rank's 400.
		Menu(dm => { dm.gameDataACT.gold = 1000; dm.gameDataACT.cash = 10; dm.gameData.userGameData.exp = 350; });
		Assert.True(Active("Panel_RankUp"));
		Assert.Equal("rank_01", Find("Panel_RankUp/Sprite_Rank").GetComponent<UISprite>().spriteName);
		Assert.Equal("500", Text("Panel_RankUp/Grid/reward_1/Label_Amount"));
		Assert.Equal("5", Text("Panel_RankUp/Grid/reward_2/Label_Amount"));
		// Rewards are paid only when the panel is closed, so the gold label still reads 1000 here.
		Assert.Equal("1000", Text("Button_Gold/Label_gold"));

		Play.Do("click Panel_RankUp/Button_Close");
		// The first close pays 500 gold and 5 cash (1500 and 15) and reopens the panel for the
		// next rank, with two rewards again.
		Assert.Equal("1500", Text("Button_Gold/Label_gold"));
		Assert.Equal("rank_02", Find("Panel_RankUp/Sprite_Rank").GetComponent<UISprite>().spriteName);
		Assert.Equal(2, Find("Panel_RankUp/Grid").transform.childCount);

		Play.Do("click Panel_RankUp/Button_Close");
		Assert.False(Active("Panel_RankUp"));
		// The second close pays 1000 gold and 5 cash: 1000 + 500 + 1000 = 2500 and 10 + 5 + 5 =
		// 20.
		Assert.Equal("2500", Text("Button_Gold/Label_gold"));
		Assert.Equal("20", Text("Button_Cash/Label_cash"));
		Assert.Equal(2, (int)Play.DM.gameData.userGameData.rank);
		Assert.Equal(50, Play.DM.gameData.userGameData.exp);
		Assert.Equal(50f / 400, Find("Info_Player/Slider_Exp").GetComponent<UISlider>().value, 3);
	}

	[Fact]
	public void ANameIsNeededToNameTheProfileAndIsSaved()
	{
		Menu();
		Play.Do("click Info_Player");
		// The Create button follows the input field and is enabled only while the name is not
		// empty.
		UIButton create = Find("Panel_CreateUserName/Button_Create").GetComponent<UIButton>();
		Assert.False(create.isEnabled);
		Play.Do("type Input_Name Bob");
		Assert.True(create.isEnabled);
		Play.Do("type Input_Name");
		Assert.False(create.isEnabled);
		Play.Do("type Input_Name Zed", "click Button_Create");
		Assert.False(Active("Panel_CreateUserName"));
		Assert.Equal("Zed", Text("Info_Player/Label_Name"));
		// The chosen name is saved, so a restart shows it again.
		Play.Restart();
		Play.Do("wait 3.5");
		Assert.Equal("Zed", Text("Info_Player/Label_Name"));
	}

	[Fact]
	public void AChosenStageAndDifficultyStartThroughTheLoadingScene()
	{
		// With episode one open to stage 5, the world panel lists 20 stages and starts on stage 5
		// at difficulty 1 with a reward of 180.
		Menu(dm => dm.gameData.userStageInfo.openStageEpisode1 = 5);
		Play.Do("click Button_World", "wait 0.1");
		Assert.Equal(20, Find("Panel_World/Grid").transform.childCount);
		Assert.Equal("STAGE 5", Text("Panel_World/Label_Stage"));
		Assert.Equal(1, (int)Play.DM.selectStage.difficult);
		Assert.Equal("180", Text("Panel_World/Label_Reward"));

		// Choosing stage 3 on Hard sets stageIdx 10103 and difficulty 3, and the reward shown
		// rises to 420.
		Play.Do("click Grid/3", "click Button_Hard");
		Assert.Equal(10103, Play.DM.selectStage.stageIdx);
		Assert.Equal(3, (int)Play.DM.selectStage.difficult);
		Assert.Equal("STAGE 3", Text("Panel_World/Label_Stage"));
		Assert.Equal("420", Text("Panel_World/Label_Reward"));
		Assert.Equal("btn_round_Selected", Find("Grid/3").GetComponent<UISprite>().spriteName);

		// Start goes through LoadScene with the target kept in nextScene and the game offline; the
		// stage itself loads within four seconds.
		Play.Do("click Button_Start");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		Assert.Equal("Stage_1_2", Play.DM.nextScene);
		Assert.True(PhotonNetwork.offlineMode);
		Play.Do("wait 4");
		Assert.Equal("Stage_1_2", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyStagesUpToTheOpenOneCanBeChosen()
	{
		Menu(dm => dm.gameData.userStageInfo.openStageEpisode1 = 5);
		Play.Do("click Button_World");
		// Buttons 1 to 5 are enabled and 6 to 20 disabled, so clicking 6 leaves stage 5 selected.
		for (int n = 1; n <= 20; n++) Assert.Equal(n <= 5, Find("Grid/" + n).GetComponent<UIButton>().isEnabled);
		Play.Do("click Grid/6");
		Assert.Equal(5, (int)Play.DM.selectStage.stage);
	}

	[Fact]
	public void AWatchedAdGivesAGem()
	{
		Menu(dm => dm.gameDataACT.cash = 56);
		// adReady is a static field, so finally sets it back to true for later tests even when an
		// assert fails.
		try
		{
			Advertisement.adReady = false;
			Play.Do("wait 0.1");
			// The FreeGem button appears only while an ad is ready.
			Assert.False(Active("Button_FreeGem"));
			Advertisement.adReady = true;
			Play.Do("wait 0.1", "click Button_FreeGem");
			// The gem reaches both cash stores at once, but the menu label keeps the old 56 until
			// the reward popup is closed.
			Assert.Equal(57, (int)Play.DM.gameDataACT.cash);
			Assert.Equal(57, (int)Play.DM.gameData.userGameData.cash);
			Assert.True(Active("Popup_RewardGem"));
			Assert.Equal("56", Text("Button_Cash/Label_cash"));
			Play.Do("click Popup_RewardGem/Button_Close");
			Assert.Equal("57", Text("Button_Cash/Label_cash"));
			Assert.False(Active("Popup_RewardGem"));
		}
		finally { Advertisement.adReady = true; }
	}

	[Fact]
	public void TheBackKeyClosesTheTopmostPanelThenAsksToExit()
	{
		Menu();
		// Escape closes the topmost layer first: the options panel, then the notice open beneath
		// it, without raising an alert; only when nothing is left open does it ask to exit.
		Play.Do("click Button_Option", "key Escape");
		Assert.False(Active("Panel_Option"));
		Assert.True(Active("Popup_Notice"));
		int alerts = EtceteraAndroid.alertCount;
		Play.Do("key Escape");
		Assert.False(Active("Popup_Notice"));
		Assert.Equal(alerts, EtceteraAndroid.alertCount);
		Play.Do("key Escape");
		Assert.Equal("Exit?", EtceteraAndroid.lastAlertTitle);
		Assert.Equal(new[] { "Yes", "No" }, EtceteraAndroid.lastAlertButtons);
	}

	[Fact]
	public void TheWebsiteAndTheFeedbackMailOpen()
	{
		Menu(dm => dm.gameData.userGameData.userName = "Tester");
		Play.Do("click Button_Website", "click Button_Mail");
		Assert.Equal("https://community.studio.example/game", EtceteraAndroid.lastWebViewUrl);
		Assert.Equal("feedback@studio.example", EtceteraAndroid.lastEmailTo);
		// The mail body carries the version, PlayerID N/A, the saved user name and the device
		// model, and has no RefInfo line for a player who is not flagged.
		Assert.Contains("Version : " + Application.version + "\nPlayerID : N/A\nUserName : Tester\nDevice : " + SystemInfo.deviceModel, EtceteraAndroid.lastEmailBody);
		Assert.DoesNotContain("RefInfo", EtceteraAndroid.lastEmailBody);

		// Flagging the player and adding a history entry makes the next mail include a RefInfo
		// line with the full history text.
		AntiCheatManager.Instance.cheater = true;
		AntiCheatManager.Instance.CheatHistoryAdd("test");
		Play.Do("click Button_Mail");
		Assert.Contains("RefInfo : " + AntiCheatManager.Instance.GetHistory() + "\n", EtceteraAndroid.lastEmailBody);
	}

	[Fact]
	public void GoingOnlineLoadsTheLobbyUnlessThePlayerIsFlagged()
	{
		Menu();
		// A flagged player is kept out of online play: the button is disabled and a popup is shown
		// instead of the lobby.
		AntiCheatManager.Instance.cheater = true;
		Play.Do("click Button_Online");
		Assert.False(MM.buttonOnline.isEnabled);
		Assert.True(Active("Popup_Cheater"));
		Play.Do("click Popup_Cheater/Button_Close");
		Assert.False(Active("Popup_Cheater"));
		Assert.Equal("GameMain", Application.loadedLevelName);

		// As in BootTests, the restart clears the flag, so Online then leaves offline mode and
		// loads the lobby.
		Play.Restart();
		Play.Do("wait 3.5", "click Button_Online");
		Assert.False(PhotonNetwork.offlineMode);
		Assert.Equal("MultiPlay_Lobby", Application.loadedLevelName);
	}
}
