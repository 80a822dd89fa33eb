using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>The README's typed walk through the tutorial, from a first start to the saved main menu.</summary>
	static readonly string[] Walk = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(Here()), "..", "example", "tutorial.txt"));
	static string Here([CallerFilePath] string file = "") { return file; }

	int line;
	/// <summary>The step texts (Tuto_Desc keys) in the order they showed, one entry a change.</summary>
	readonly List<string> shown = new List<string>();

	/// <summary>A first start, the helper message's key recorded at the end of every frame.</summary>
	void Start()
	{
		Play.Fresh();
		Engine.FrameEnded += () =>
		{
			TutorialManager tm = TutorialManager.Instance;
			if (tm != null && tm.helperMessage.message.key != (shown.LastOrDefault() ?? "")) shown.Add(tm.helperMessage.message.key);
		};
	}

	static string Text(int step) { return "Tuto_Desc_" + (step < 20 ? step + 1 : step); }

	/// <summary>Plays the walk's lines until that step's text shows.</summary>
	void WalkTo(int step)
	{
		while (shown.LastOrDefault() != Text(step)) { Assert.True(line < Walk.Length, Text(step)); Play.Do(Walk[line++]); }
	}

	/// <summary>Runs frames until that step's text shows (at most ten seconds); the time it took.</summary>
	float Until(int step)
	{
		float start = Time.time;
		for (int i = 0; i < 600 && shown.LastOrDefault() != Text(step); i++) Play.Do("wait 0.001");
		Assert.Equal(Text(step), shown.LastOrDefault());
		return Time.time - start;
	}

	static bool Active(string path) { return Host.Find(path) != null; }

	[Fact]
	public void TheTypedWalkShowsEveryStepInTurnFromTheFirstStartToTheMainMenu()
	{
		Start();
		Play.Do("wait 3");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Play.Do(Walk);
		Assert.Equal(Enumerable.Range(1, 49).Select(n => "Tuto_Desc_" + n), shown);
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Null(TutorialManager.Instance);
		Assert.False(Active("_TutorialManager"));
		Assert.Equal("Bob", Host.Find("Info_Player/Label_Name").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TimedStepsGoOnByThemselvesTapStepsWaitForTheirHelperConditionStepsForTheGame()
	{
		Start();
		Play.Do("wait 2");
		Until(0);
		Assert.Equal(2, Until(1), 1);                       // step 0: 2 s
		Play.Do("wait 10");
		Assert.Equal(Text(1), shown.Last());                // step 1 waits for its tap
		Play.Do("click Helper_1");
		Assert.Equal(Text(2), shown.Last());
		Assert.False(Active("Helper_1"));
		Assert.True(Active("Helper_2"));

		WalkTo(5);                                          // the zombie eats until it is killed
		Play.Do("wait 10");
		Assert.Equal(Text(5), shown.Last());
		Assert.True(Active("Blood"));
		Play.Do("press Button_Fire", "wait 0.5", "release Button_Fire");
		Assert.Equal(Text(6), shown.Last());
		Assert.False(Active("Blood"));
		Play.Do("wait 1.5");                                // step 6: 1.5 s, then the first wall opens
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<BoxCollider>().Count(b => b.name == "ColliderWall"));

		WalkTo(18);                                         // the scroll waits to be picked up
		Play.Do("wait 10");
		Assert.Equal(Text(18), shown.Last());
		Play.Do(Walk.SkipWhile(l => !l.StartsWith("# 18")).TakeWhile(l => l != "wait 8").ToArray());   // the walk's sweep for it
		Until(19);
		Play.Do("wait 6");                                  // step 19: 3 s, then back to the base for step 20
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.True(Active("Panel_CreateUserName"));
	}

	[Fact]
	public void StepsFortyAndFortyThreeShowForTwoSecondsThenTheNextStepWaitsForItsTap()
	{
		Start();
		Play.Do("wait 3");
		foreach (int step in new[] { 40, 43 })
		{
			WalkTo(step);
			Assert.True(Active("Helper_" + (step == 40 ? 20 : 23)));
			Assert.Equal(2, Until(step + 1), 1);
			Play.Do("wait 5");
			Assert.Equal(Text(step == 40 ? 41 : 45), shown.Last());   // 44 is timed too
		}
		Play.Do("click Helper_24");
		Assert.True(Active("Helper_25"));
	}

	[Fact]
	public void StartModeSavesNothingUntilStepFortyNineWhichSavesAndEndsIt()
	{
		Start();
		Play.Do("wait 3");
		WalkTo(47);
		Play.Do("click Helper_26");
		Until(48);                                          // named, bought, equipped, upgraded: all unsaved
		Assert.True(Play.DM.startMode);
		Assert.False(PlayerPrefsPro.HasKey("gameData"));
		Play.Do("wait 4.1");
		Assert.False(Play.DM.startMode);
		Assert.True(PlayerPrefsPro.HasKey("gameData"));

		Play.Restart();
		Play.Do("wait 3");
		Assert.Equal("GameMain", Application.loadedLevelName);
		DataManager dm = Play.DM;
		Assert.False(dm.startMode);
		Assert.Equal("Bob", dm.gameData.userGameData.userName);
		Assert.Equal(1500 - 300, (int)dm.gameDataACT.gold);
		Assert.Equal(150 - 15, (int)dm.gameDataACT.cash);
		Assert.Equal(0, (int)dm.gameDataACT.upgradeScroll);
		Assert.Equal(10010301, dm.gameData.userMountInfo.primary);
		Assert.Equal(42010001, dm.gameData.userMountInfo.consume[0]);
		Assert.Equal(1, (int)dm.gameData.userInventory.bomb[0].amount);
	}
}
