/*
 * Drives the game from a fresh or saved start through Play and checks what boot sets up: the
 * loaded tables, the first-start defaults and the hand-off to the tutorial, a save read back after
 * a restart, the anti-cheat flags and the background music. Every test begins with Play.Fresh. A
 * changed value is only seen by the next start when SaveData runs before Play.Restart.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartLoadsTablesAndGoesToTheTutorial()
	{
		Play.Fresh();
		Play.Do("wait 0.1");
		DBTableManager dbt = DBTableManager.Instance;
		Assert.Equal("LoadScene", Application.loadedLevelName);
		Assert.NotEmpty(dbt.defineItem);
		// The first monsterRate row is expected to list exactly three base monsters.
		Assert.Equal(3, dbt.monsterRate[0].baseMonster.Count);
		Assert.True(Play.DM.startMode);
		Assert.Equal(10020101, Play.DM.gameData.userMountInfo.secondary);
		Assert.Equal(10030701, Play.DM.gameData.userMountInfo.melee);
		Assert.Equal(30000001, Play.DM.gameData.userMountInfo.skin);
		Assert.Equal(1, (int)Play.DM.gameDataACT.upgradeScroll);
		// The first start plays inside an offline room, so the tutorial needs no server
		// connection.
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
		Assert.False(GameObject.Find("UI Root").transform.FindChild("Label_Tip").gameObject.activeSelf);
		Play.Do("wait 3");
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void ASavedGameIsReadBackOnTheNextStart()
	{
		Play.Fresh();
		Play.Do("wait 0.1");
		Play.DM.startMode = false;
		Play.DM.gameDataACT.gold = 1234;
		Play.DM.gameDataACT.cash = 56;
		Play.DM.SaveData();

		Play.Restart();
		Play.Do("wait 0.1");
		Assert.False(Play.DM.startMode);
		Assert.Equal(1234, (int)Play.DM.gameDataACT.gold);
		Assert.Equal(56, (int)Play.DM.gameDataACT.cash);
		Play.Do("wait 2");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		Play.Do("wait 1");
		Assert.Equal("GameMain", Application.loadedLevelName);
	}

	[Fact]
	public void AWalletOutOfRangeMarksACheaterOnce()
	{
		Play.Fresh();
		Play.Do("wait 0.1");
		Play.DM.startMode = false;
		Play.DM.gameDataACT.cash = 30000;
		Play.DM.SaveData();
		// The saved cash of 30000 together with a deleted CheckSum key is the input that the next
		// start flags as a wallet out of range.
		PlayerPrefs.DeleteKey("CheckSum");

		Play.Restart();
		Play.Do("wait 0.1");
		Assert.True((bool)AntiCheatManager.Instance.cheater);
		Assert.Contains("Wallet (0, 30000)", AntiCheatManager.Instance.cheatHistory);

		// A second restart clears the flag again, so the wallet case marks a cheater for one start
		// only.
		Play.Restart();
		Play.Do("wait 0.1");
		Assert.False((bool)AntiCheatManager.Instance.cheater);
	}

	[Fact]
	public void ADetectedCheatIsStoredAndReadOnTheNextStart()
	{
		Play.Fresh();
		Play.Do("wait 0.1");
		// Unlike the wallet flag, this detection is stored and is still reported after the
		// restart.
		Assert.True(CodeStage.AntiCheat.Detectors.SpeedHackDetector.Trigger());
		Play.Restart();
		Play.Do("wait 0.1");
		Assert.True((bool)AntiCheatManager.Instance.cheater);
		Assert.Contains("OnSpeedHackDetected", AntiCheatManager.Instance.cheatHistory);
	}

	[Fact]
	public void MusicFadesInAndStartModeCrossesToTheTutorialTrack()
	{
		Play.Fresh();
		BGMManager bgm = BGMManager.Instance;
		Play.Do("wait 0.1");
		Assert.Same(bgm.BGM_GameMain, bgm.audio.clip);
		// By five seconds start mode has crossed to the tutorial track, and by ten seconds the
		// fade-in has reached the option volume, to two decimals.
		Play.Do("wait 5");
		Assert.Same(bgm.BGM_Tutorial, bgm.audio.clip);
		Play.Do("wait 5");
		Assert.Equal(Play.DM.gameOption.volumeBGM, bgm.audio.volume, 2);

		Play.DM.startMode = false;
		Play.DM.gameOption.volumeBGM = 0.5f;
		Play.DM.SaveData();
		Play.Restart();
		bgm = BGMManager.Instance;
		// Without start mode the main track stays, and the saved 0.5 volume is reached within five
		// seconds.
		Play.Do("wait 5");
		Assert.Same(bgm.BGM_GameMain, bgm.audio.clip);
		Assert.Equal(0.5f, bgm.audio.volume, 2);
	}
}
