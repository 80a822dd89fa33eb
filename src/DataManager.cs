/*
 * Keeps the player's saved game data and options and moves them between memory and persistent
 * preferences. Initialize loads both records, seeds defaults for a missing one, mirrors the
 * currency fields into gameDataACT and checks the wallet once. During play gameDataACT holds gold,
 * cash and scrolls, and SaveData copies them back into gameData before storing both records.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataManager : Singleton<DataManager>
{	
	public SelectStage 	selectStage;
	public GameData		gameData 		= new GameData();
	public GameOption	gameOption 		= new GameOption();
	/// <summary>
	/// Working copy of gold, cash and both scroll counts. SaveData copies it over
	/// gameData.userGameData, so edits made directly to gameData's currency fields are lost on
	/// save.
	/// </summary>
	public UserGameDataACT	gameDataACT 	= new UserGameDataACT();
	public string		nextScene;
	/// <summary>
	/// Set when a record is missing at load. While it is true, SaveData stores nothing.
	/// </summary>
	public bool 		startMode 		= false;
	public bool 		showNotice 		= true;
	
	public int 			maxRank;
	public string		appVersion;

	[HideInInspector]
	public byte			purchaseType;
	[HideInInspector]
	public byte			purchaseGoldType;
	[HideInInspector]
	public byte			purchaseScrollType;

	public override void Initialize()
	{
		base.Initialize();

		PlayerPrefsPro.Init("Lanlavio");
		
		// Both records load before CopyGameData, so the mirror gets loaded or seeded values rather
		// than constructor defaults.
		LoadData<GameData>("gameData", ref gameData);
		LoadData<GameOption>("gameOption", ref gameOption);
		Localization.language 	= gameOption.language;

		CopyGameData();
		
		// The flag is set before the test, so the wallet is checked only once per stored
		// preferences, whatever the result. For example, gold of 10000000 or cash of -1 flags a
		// cheater.
		if (PlayerPrefs.GetInt("CheckSum") != 1) 
		{
			PlayerPrefs.SetInt("CheckSum", 1);
			if (gameData.userGameData.gold < 0 || gameData.userGameData.gold >= 10000000 || gameData.userGameData.cash < 0 || gameData.userGameData.cash >= 30000)
			{
				Debug.Log("Wallet");
				AntiCheatManager.Instance.cheater = true;
				AntiCheatManager.Instance.CheatHistoryAdd("Wallet (" + gameData.userGameData.gold + ", " + gameData.userGameData.cash + ")");
			}
		}
	}
	
	public void SaveData()
	{
		if (startMode) return;
		
		// Pulls the working currency values back first so the stored record matches play.
		ApplyGameData();
		PlayerPrefsPro.SetClass("gameData", gameData);
		PlayerPrefsPro.SetClass("gameOption", gameOption);
	}	
	
	void LoadData<T>(string key, ref T obj)
	{
		if (PlayerPrefsPro.HasKey(key))
		{
			obj = PlayerPrefsPro.GetClass<T>(key);
		}
		else
		{
			// For a missing key, the instance from the field initializer is kept and filled with
			// starting values.
			startMode = true;

			if (key == "gameData") 	InitMountData();
			if (key == "gameOption")InitOptionData(OptionSetting.All);
		}
	}

	void CopyGameData()
	{
		gameDataACT.gold 				= gameData.userGameData.gold;
		gameDataACT.cash 				= gameData.userGameData.cash;
		gameDataACT.upgradeScroll 		= gameData.userGameData.upgradeScroll;
		gameDataACT.blessedUpgradeScroll= gameData.userGameData.blessedUpgradeScroll;
	}

	void ApplyGameData()
	{
		gameData.userGameData.gold 		 				= gameDataACT.gold;
		gameData.userGameData.cash 			 			= gameDataACT.cash;
		gameData.userGameData.upgradeScroll 			= gameDataACT.upgradeScroll;
		gameData.userGameData.blessedUpgradeScroll 		= gameDataACT.blessedUpgradeScroll;
	}

	void InitMountData()
	{
		gameData.userMountInfo.primary 		= 0;
		gameData.userMountInfo.secondary 	= 10020101;
		gameData.userMountInfo.melee 		= 10030701;
		gameData.userMountInfo.head 		= 0;
		gameData.userMountInfo.face 		= 0;
		gameData.userMountInfo.back 		= 0;
		gameData.userMountInfo.foot 		= 0;
		gameData.userMountInfo.skin 		= 30000001;
		gameData.userMountInfo.consume[0]	= 0;
		gameData.userMountInfo.consume[1]	= 0;

		gameData.userStageInfo.openStageEpisode1	= 1;
		gameData.userStageInfo.openStageEpisode2	= 0;
		gameData.userStageInfo.openStageEpisode3	= 0;
		gameData.userStageInfo.openStageEpisode4	= 0;
		gameData.userStageInfo.openStageEpisode5	= 0;

		gameData.userInventory.primary.subMachinegun[0].isHave = false;
		gameData.userInventory.secondary[0].isHave = true;
		gameData.userInventory.melee[0].isHave = true;
		gameData.userInventory.skin[0].isHave = true;
		
		gameData.userGameData.gold 		 				= 0;
		gameData.userGameData.cash 						= 0;
		// A new player starts with no gold or cash and one upgrade scroll.
		gameData.userGameData.upgradeScroll 			= 1;
		gameData.userGameData.blessedUpgradeScroll 		= 0;
	}
	
	public void InitOptionData(OptionSetting type)
	{
		// All resets every group. A single group, such as Sound, only resets the two volumes to
		// 0.85.
		if (type == OptionSetting.Control || type == OptionSetting.All)
		{
    		gameOption.sensitivity 	= 0.35f;
    		gameOption.autoFire 	= false;
    		gameOption.leftControl 	= false;
    		gameOption.invertCam 	= false;
		}

		if (type == OptionSetting.Game || type == OptionSetting.All)
		{
			gameOption.language 	= GetLanguage(Application.systemLanguage);
			gameOption.showBlood 	= true;
			gameOption.showDamage 	= true;
			// Applied at once so the text language changes without another Initialize.
			Localization.language 	= gameOption.language;
		}

		if (type == OptionSetting.Sound || type == OptionSetting.All)
		{
			gameOption.volumeSFX 	= 0.85f;
			gameOption.volumeBGM 	= 0.85f;
		}
	}

	string GetLanguage(SystemLanguage systemLanguage)
	{

		switch (systemLanguage)
		{
			case SystemLanguage.Korean:
				// Every system language other than Korean falls back to English.
				return "Korean";
			
			case SystemLanguage.English:
				return "English";
				
			default:
				return "English";
		}
	}
}
