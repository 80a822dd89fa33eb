/*
 * Checks the offline stages' enemies and their surroundings: spawn timing and stat scaling, the
 * event waves and big boss of a generation-one stage, melee attacks, loot drops and their pickup,
 * field item boxes, and the win and loss rules of survival, defense and escort stages. Stage
 * enters a stage by its Define_Stage key through StageTests.Stage and lets a test change the
 * loaded tables. Tests then move time with At, Until and Play.Do, find monsters with
 * FindObjectsOfType, and kill them with Kill, which sends the same TakeDamage RPC a shot sends.
 * Type rolls and loot rates are checked over many spawns or drops with a seeded Random, each count
 * within four square roots of its expected value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MonsterTests
{
	/// <summary>The stage of that Define_Stage key and difficulty, entered as StageTests does, enemies and all;
	/// data changes the loaded tables first.</summary>
	static GameManager Stage(int key, byte difficult = 1, Action<DBTableManager> data = null)
	{
		// stage takes the key's last two digits: 10102 gives stage 2 and 10107 gives 7.
		return StageTests.Stage(dm =>
		{
			dm.selectStage.stageIdx = key;
			dm.selectStage.stage = (byte)(key % 100);
			dm.selectStage.difficult = difficult;
			if (data != null) data(DBTableManager.Instance);
		}, false);
	}

	static Monster[] Monsters { get { return Object.FindObjectsOfType<Monster>(); } }
	static OnHealth Player { get { return GameManager.Instance.player.GetComponent<OnHealth>(); } }
	static bool Active(string path) { return Host.Find(path) != null; }

	/// <summary>Runs frames until that time since the stage loaded.</summary>
	static void At(float time) { Play.Do("wait " + (time - Time.timeSinceLevelLoad).ToString(CultureInfo.InvariantCulture)); }

	/// <summary>Runs frames until the condition holds (at most a minute).</summary>
	static void Until(Func<bool> done) { for (int i = 0; i < 3600 && !done(); i++) Play.Do("wait 0.01"); Assert.True(done()); }

	/// <summary>
	/// A monster counts as alive in any state but Death, so a corpse still in the scene is not
	/// counted.
	/// </summary>
	static bool Alive(Monster m) { return m.monsterState != Monster.MonsterState.Death; }

	/// <summary>A lethal hit, sent to the monster's owner as a shot sends it.</summary>
	static void Kill(Monster m)
	{
		PhotonView view = m.GetComponent<PhotonView>();
		// The damage equals the monster's full scaled health, and the call goes to the view's
		// owner, which applies the hit; the other arguments are a false flag, the local player's
		// ID and the weapon name AV48.
		view.RPC("TakeDamage", view.owner, (float)m.monsterData.health, false, PhotonNetwork.player.ID, "AV48");
	}

	/// <summary>
	/// Reads a public field by name through reflection and unboxes it as a float, so it suits only
	/// fields of type float.
	/// </summary>
	static float Field(Monster m, string name) { return (float)m.GetType().GetField(name).GetValue(m); }

	/// <summary>
	/// Applies set to every Define_DropRate row, so a test can force or block all loot keys at
	/// once.
	/// </summary>
	static void Drops(Action<DefineDropRate> set) { foreach (DefineDropRate r in DBTableManager.Instance.defineDropRate.Values) set(r); }

	[Fact]
	public void AGenerationTwoStageSpawnsOneEveryThreeSecondsAtItsPointsWithStatsScaledByStageAndDifficulty()
	{
		// Difficulty 2's gold factor is set to 2.5 so that truncation shows. The checks below
		// expect health x1.1 for the stage and x1.5 for the difficulty, damage x1.5 and exp x2; a
		// gold of 7, for example, becomes (int)17.5 = 17.
		GameManager gm = Stage(10102, 2, db => { db.defineStage[10102].spawnLength = 3; db.defineDifficult[2].gold = 2.5f; });   // health x1.1; Define_Difficult 2
		Vector3[] points = Array.ConvertAll(Object.FindObjectsOfType<SpawnPointEnemy>(), p => p.transform.position);
		float last = 0;
		for (int n = 1; n <= 3; n++)
		{
			Until(() => Monsters.Length == n);
			// Each spawn comes three seconds after the one before, to one decimal place.
			Assert.Equal(3, Time.timeSinceLevelLoad - last, 1);                // to a frame
			last = Time.timeSinceLevelLoad;
			Assert.Contains(points, p => Vector3.Distance(p, Monsters.Last().transform.position) < 0.01f);
		}
		// After spawnLength monsters the spawner disables itself, so no fourth one comes.
		Play.Do("wait 3.1");
		Assert.Equal(3, Monsters.Length);
		Assert.False(gm.monsterSpawner.enabled);
		foreach (Monster m in Monsters)
		{
			Assert.True(m.alreadyFind);
			Assert.Contains(DBTableManager.Instance.defineMonster.Values, r => r.objName == m.GetType().Name
				&& Math.Abs(r.health * 1.1f * 1.5f - m.monsterData.health) < 0.01f && r.damage * 1.5f == m.monsterData.damage
				&& (int)(r.gold * 2.5f) == m.monsterData.gold && r.exp * 2 == m.monsterData.exp);
		}
	}

	[Fact]
	public void AGenerationOneStageSpawnsThroughItsEventGeneratorsAndItsBigBossEndsIt()
	{
		GameManager gm = Stage(10105, 1, db => db.defineDifficult[1].gold = db.defineDifficult[1].exp = 1.5f);
		Play.Do("wait 3");
		Assert.Equal(4, Monsters.Length);                                   // the wave at the start
		Assert.All(Monsters, m => Assert.Contains(DBTableManager.Instance.defineMonster.Values, r => r.objName == m.GetType().Name
			&& (int)(r.gold * 1.5f) == m.monsterData.gold && (int)(r.exp * 1.5f) == m.monsterData.exp));
		Assert.False(Active("Event_Start"));
		foreach (Monster m in Monsters) Kill(m);
		// Killing the first wave of four leaves exactly one field item, the bullet box.
		Assert.Single(Object.FindObjectsOfType<FieldItem>());                // and the bullet box
		// Walking forward for two seconds passes the first gate, which releases three more
		// monsters.
		Play.Do("axis Vertical 1", "wait 2", "axis Vertical 0");   // through the first gate
		Until(() => Monsters.Count(Alive) == 3);
		Assert.Equal("6", Host.Find("Label_ZombieCount").GetComponent<UILabel>().text);
		foreach (Monster m in Monsters) Kill(m);
		Play.Do("axis Vertical 1", "wait 2", "axis Vertical 0");   // and the second
		Until(() => Monsters.Count(Alive) == 3);
		foreach (Monster m in Monsters) Kill(m);
		Play.Do("wait 0.1");
		Jamba jamba = Assert.Single(Object.FindObjectsOfType<Jamba>());
		Assert.Equal(SpawnPointBigBoss.trans.position, jamba.transform.position);
		// The big boss's entry plays JambaHowl through the GameManager's AudioSource.
		Assert.Equal("JambaHowl", gm.GetComponent<AudioSource>().lastOneShot.name);
		Play.Do("wait 1.5");
		Kill(jamba);
		// For 4.8 seconds after the kill the stage is not over and no second boss appears; success
		// comes within the next 0.3 seconds.
		Play.Do("wait 4.8");
		Assert.False(gm.gameOver);
		Assert.Single(Object.FindObjectsOfType<Jamba>());                    // the big boss comes once
		Play.Do("wait 0.3");
		Assert.True(gm.missionSuccess);
		Assert.True(Active("Panel_Result/MissionClear"));
		// Kills add up to 4 + 3 + 3 + the boss = 11.
		Assert.Equal(11, (int)gm.playDataRecord.kill);
	}

	[Fact]
	public void AMonsterWalksUpToThePlayerAndHitsAtItsAttackRate()
	{
		GameManager gm = Stage(10101);
		At(3.05f);
		// Turning the spawner off after the first monster keeps that monster the only attacker.
		gm.monsterSpawner.enabled = false;
		Monster m = Assert.Single(Monsters);
		OnHealth player = Player;
		float far = Vector3.Distance(m.transform.position, player.transform.position);
		Until(() => player.Health < 100);
		Assert.Equal(Monster.MonsterState.Attack, m.monsterState);
		Assert.InRange(Vector3.Distance(m.transform.position, player.transform.position), 0, Field(m, "attackRange"));
		// The monster started more than 30 m away, so it walked up before its first hit.
		Assert.True(far > 30);
		Assert.Equal(100 - m.monsterData.damage, player.Health);
		// Three more attack periods plus 0.1 s bring three more hits; with a damage of 10, health
		// would go from 90 to 60.
		Play.Do("wait " + (3 * Field(m, "attackRateTime") + 0.1f).ToString(CultureInfo.InvariantCulture));
		Assert.Equal(100 - 4 * m.monsterData.damage, player.Health);
		Assert.Equal((100 - 4 * m.monsterData.damage).ToString(), Host.Find("Slider_Health/Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AHeadShotKillCountsAndTheLootIsPulledInAndPickedUp()
	{
		// every key drops; the monster's hits do nothing, so the heart's heal shows alone
		GameManager gm = Stage(10101, 1, db => { Drops(r => r.rarity = r.chance = 100); foreach (DefineMonster r in db.defineMonster.Values) r.damage = 0; });
		At(3.05f);
		gm.monsterSpawner.enabled = false;
		Monster m = Assert.Single(Monsters);
		Weapon gun = gm.controller.currentWeapon;
		// Two bullets short of full, so the bullet drop's refill shows the cap: bulletLeft ends at
		// bulletPerWeapon.
		gun.bulletLeft = gun.bulletPerWeapon - 2;
		Until(() => m.monsterState == Monster.MonsterState.Attack);
		// Taking 50 damage leaves 50 health, which the heart drop raises to 75.
		Player.OnDamage(50, m.transform);
		Play.Do("axis Mouse Y 1", "wait 0.25", "axis Mouse Y 0");              // 17.5 degrees up: the head
		// Firing for 0.3 s after aiming at the head kills the monster with a headshot.
		Play.Do("press Button_Fire", "wait 0.3", "release Button_Fire");
		Assert.Equal(Monster.MonsterState.Death, m.monsterState);
		Assert.Equal(1, (int)gm.playDataRecord.kill);
		Assert.Equal(1, (int)gm.playDataRecord.actionHeadShotCnt);
		// Exp is credited at the kill, but gold only once the money drop has been pulled in and
		// picked up, a second later.
		Assert.Equal((int)m.monsterData.exp, (int)gm.playDataRecord.exp);
		Play.Do("wait 1");
		Assert.Equal((int)m.monsterData.gold, (int)gm.playDataRecord.gold);
		Assert.Equal(m.monsterData.gold.ToString(), Host.Find("Label_GetGold").GetComponent<UILabel>().text);
		Assert.Equal(1, (int)gm.playDataRecord.gem);
		Assert.Equal(1, (int)gm.playDataRecord.upgradeScroll);
		Assert.Equal((int)gun.bulletPerWeapon, (int)gun.bulletLeft);          // up to the cap
		Assert.Equal(75, Player.Health);                                       // a quarter of health and shield
		// Every drop has been collected, so none is left active.
		Assert.DoesNotContain(Object.FindObjectsOfType<DropItem>(), d => d.obj.activeSelf);
	}

	[Fact]
	public void ADefenseDropCollectedAfterThreeSecondsIsNotGrantedAgainByTheMagnet()
	{
		GameManager gm = Stage(10103);
		gm.monsterSpawner.enabled = false;
		DropItem money = ((GameObject)Object.Instantiate(RSC.Get("Money"), new Vector3(0, 1, 6), Quaternion.identity)).GetComponent<DropItem>();
		// Placed 6 m ahead with a value of 10; a defense stage collects it by itself once three
		// seconds have passed.
		money.SetValue(10);
		Play.Do("wait 3.1");
		Assert.Equal(10, (int)gm.playDataRecord.gold);
		// Moving the money onto the player afterwards must not add its 10 a second time.
		money.transform.position = gm.player.transform.position;             // the magnet touches it while its sound plays
		Play.Do("wait 0.3");
		Assert.Equal(10, (int)gm.playDataRecord.gold);
	}

	[Fact]
	public void EveryThirtySecondsAFieldItemBoxComesAndRefillsAmmoOrHeals()
	{
		GameManager gm = Stage(10101);
		gm.monsterSpawner.enabled = false;
		Weapon gun = gm.controller.currentWeapon;
		gun.bulletLeft = 10;
		// 60 damage leaves 40 health and the gun has 10 bullets, so either box kind shows its
		// effect: bullets become 60, or health becomes 100.
		Player.OnDamage(60, gm.player.transform);
		At(29.95f);
		Assert.Empty(Object.FindObjectsOfType<FieldItem>());
		// The box appears between 29.95 and 30.05 s, parented under the first SpawnPointFieldItem.
		At(30.05f);
		FieldItem box = Assert.Single(Object.FindObjectsOfType<FieldItem>());
		Assert.Equal(Object.FindObjectsOfType<SpawnPointFieldItem>()[0].transform, box.transform.parent);
		// Walking forward for 1.2 s reaches the box; picking it up hides its obj.
		Play.Do("axis Vertical 1", "wait 1.2", "axis Vertical 0");
		bool bullets = box.itemType == FieldItem.ItemType.BulletBox;
		Assert.Equal(bullets ? 60 : 10, (int)gun.bulletLeft);
		Assert.Equal(bullets ? 40 : 100, Player.Health);
		Assert.False(box.obj.activeSelf);
	}

	[Fact]
	public void SurvivalIsClearedAtSpawnLengthKillsAndTheLabelCountsThemDown()
	{
		GameManager gm = Stage(10101);
		for (int n = 1; n <= 10; n++)
		{
			// Each round waits for a live monster, kills every live one and checks that the count
			// label has fallen to 10 - n; the tenth kill clears the stage, and the result view
			// later shows 10 kills.
			Until(() => Monsters.Any(Alive));
			Assert.False(gm.gameOver);
			foreach (Monster m in Monsters.Where(Alive)) Kill(m);
			Play.Do("wait 0.05");
			Assert.Equal((10 - n).ToString(), Host.Find("Label_ZombieCount").GetComponent<UILabel>().text);
		}
		Assert.True(gm.missionSuccess);
		Assert.True(Active("Panel_Result/MissionClear"));
		Play.Do("wait 3");
		Assert.Equal("10", Host.Find("ResultView/Label_Kill").GetComponent<UILabel>().text);
	}

	[Fact]
	public void DefenseIsClearedAtSpawnLengthKillsAndItsDropsAreCollectedAfterThreeSeconds()
	{
		// Only Money can drop, and it always does, so the recorded gold counts collected money
		// alone.
		GameManager gm = Stage(10103, 1, db => Drops(r => { r.rarity = (byte)(r.objName == "Money" ? 100 : 0); r.chance = 100; }));
		int firstGold = 0;
		for (int n = 1; n <= 12; n++)
		{
			Until(() => Monsters.Any(Alive));
			// By the second spawn the first kill's money is not yet collected; by the third it is,
			// and it equals the first monster's gold.
			if (n == 2) Assert.Equal(0, (int)gm.playDataRecord.gold);
			if (n == 3) Assert.Equal(firstGold, (int)gm.playDataRecord.gold);    // dropped a second after its spawn, 40 m away
			// firstGold is read in round 1 before the kill and is checked only from round 3 on.
			if (n == 1) firstGold = Monsters[0].monsterData.gold;
			foreach (Monster m in Monsters.Where(Alive)) Kill(m);
		}
		Play.Do("wait 0.05");
		Assert.True(gm.missionSuccess);
		Assert.True(Active("Panel_Result/MissionClear"));
	}

	[Fact]
	public void DefenseFailsWhenMonstersHaveBrokenEveryDefenseObject()
	{
		// With damage 250 one hit halves a 500-health object, so the lowest health bar reads 0.5.
		GameManager gm = Stage(10103, 1, db => { foreach (DefineMonster r in db.defineMonster.Values) r.damage = 250; });
		List<DefenseObject> objects = gm.defenseObject.ToList();
		Until(() => objects.Any(o => o.isBroken || o.health < 500));
		Assert.Equal(0.5f, HUDRootHealthBar.go.GetComponentsInChildren<UISlider>().Min(s => s.value));
		Assert.False(gm.gameOver);
		// The game ends only once every object is broken; the broken objects then leave the target
		// list to the player alone, who is still active.
		Until(() => gm.gameOver);
		Assert.All(objects, o => Assert.True(o.isBroken));
		Assert.DoesNotContain(gm.targets, t => t != gm.player.transform);
		Assert.True(gm.player.activeSelf);
		Play.Do("wait 0.05");
		Assert.True(Active("Panel_Result/MissionFailed"));
	}

	[Fact]
	public void TheEscortWalksItsPathWhileThePlayerIsNearAndReachingTheEndClears()
	{
		GameManager gm = Stage(10107);
		gm.monsterSpawner.enabled = false;
		NonPlayerController npc = Object.FindObjectOfType<NonPlayerController>();
		Play.Do("wait 3");
		Assert.Equal(6, npc.transform.position.z, 1);                      // 6 m ahead of the player, it waits
		Assert.Equal("Idle", npc.anim.playingClip);
		// Half forward input moves the player at 2 m/s, and the escort walks along with them: 10 m
		// in five seconds, to z 16.
		Play.Do("axis Vertical 0.5", "wait 5");                              // 2 m/s, as it walks
		Assert.Equal(16, npc.transform.position.z, 0);
		Assert.False(gm.gameOver);
		// Within 7.5 more seconds the escort reaches the end of its path and the mission succeeds.
		Play.Do("wait 7.5");
		Assert.True(gm.missionSuccess);
		Play.Do("wait 0.05");
		Assert.True(Active("Panel_Result/MissionClear"));
	}

	[Fact]
	public void TheEscortFailsWhenMonstersKillIt()
	{
		// One hit takes half of the escort's 600 health, as the mission health bar shows; the
		// second ends the game with the escort at 0 health, counted as a failure while the player
		// is still active.
		GameManager gm = Stage(10107, 3, db => { foreach (DefineMonster r in db.defineMonster.Values) r.damage = 150; });  // x2: 300 of 600
		NonPlayerController npc = Object.FindObjectOfType<NonPlayerController>();
		Until(() => npc.health < 600);
		Assert.Equal(0.5f, gm.panelMissionType.missionType3_HealthBar.value);
		Until(() => gm.gameOver);
		Assert.Equal(0, npc.health);
		Assert.False(gm.missionSuccess);
		Assert.True(gm.player.activeSelf);
	}

	/// <summary>Spawns n monsters through the generator and counts them by Define_Monster key, and the warnings.</summary>
	static Dictionary<string, int> Spawn(GameManager gm, byte baseChance, int n)
	{
		// Clears earlier monsters and warnings first, so the counts cover only these n spawns.
		// Monsters are matched to a key of type below 2 by class name and by health at the stage's
		// x1.4. Each warning child adds one to the count kept under its object name.
		gm.monsterGenerator.baseChance = baseChance;
		foreach (Monster m in Monsters) Object.DestroyImmediate(m.gameObject);
		foreach (Transform w in RootWarningUI.tr.Cast<Transform>().ToList()) Object.DestroyImmediate(w.gameObject);
		for (int i = 0; i < n; i++) gm.MonsterSpawn(SpawnPointBigBoss.trans, false);
		Dictionary<string, int> count = DBTableManager.Instance.defineMonster.Where(r => r.Value.monsterType < 2).ToDictionary(r => r.Key.ToString(),
			r => Monsters.Count(m => m.GetType().Name == r.Value.objName && Math.Abs(m.monsterData.health - r.Value.health * 1.4f) < 0.01f));
		foreach (Transform w in RootWarningUI.tr) count[w.name] = count.TryGetValue(w.name, out int c) ? c + 1 : 1;
		return count;
	}

	[Fact]
	public void TheTypeRollsGiveRegularsUpToBaseChanceSplit40_40_20AndBossesSplit34_33_33WithTheirWarnings()
	{
		GameManager gm = Stage(10105);      // generation 1, health x1.4
		UnityEngine.Random.InitState(1);
		// With baseChance 50, 600 spawns give 300 regulars split 40/40/20 into 120/120/60 and 300
		// bosses split 34/33/33 into 102/99/99; each count must lie within four square roots of
		// its expected value, for example 120 ± 43.8.
		Dictionary<string, int> c = Spawn(gm, 50, 600);
		foreach (var e in new Dictionary<string, int> { { "1001", 120 }, { "1002", 120 }, { "1003", 60 }, { "1101", 102 }, { "1102", 99 }, { "1103", 99 } })
			Assert.InRange(c[e.Key], e.Value - 4 * Math.Sqrt(e.Value), e.Value + 4 * Math.Sqrt(e.Value));
		// Each boss spawn raises exactly one warning of its own kind.
		Assert.Equal(c["1101"], c["Warning_Titan(Clone)"]);
		Assert.Equal(c["1102"], c["Warning_Hoover(Clone)"]);
		Assert.Equal(c["1103"], c["Warning_Granny(Clone)"]);
		// baseChance 100 yields only regulars and 0 yields only bosses.
		c = Spawn(gm, 100, 100);
		Assert.Equal(100, c["1001"] + c["1002"] + c["1003"]);
		c = Spawn(gm, 0, 100);
		Assert.Equal(100, c["1101"] + c["1102"] + c["1103"]);
	}

	[Fact]
	public void EachLootKeyDropsWithItsRarityTimesItsChance()
	{
		// Each row holds rarity then chance and is written into the table for key row + 1.
		byte[,] rates = { { 100, 100 }, { 50, 40 }, { 200, 50 }, { 0, 100 }, { 100, 10 } };   // Money, Bullet, Heart, Gem, Scroll
		GameManager gm = Stage(10101, 1, db => { foreach (var r in db.defineDropRate) { r.Value.rarity = rates[r.Key - 1, 0]; r.Value.chance = rates[r.Key - 1, 1]; } });
		At(3.05f);
		DropItemList loot = Assert.Single(Monsters).GetComponent<DropItemList>();
		UnityEngine.Random.InitState(1);
		for (int i = 0; i < 1000; i++) loot.Drop();
		DropItem[] drops = Object.FindObjectsOfType<DropItem>();
		// Of 1000 drops the expected counts are Money 1000, Bullet 0.5 × 0.4 × 1000 = 200, Heart
		// 500, Gem 0 and Scroll 0.1 × 1000 = 100; Heart's rarity of 200 gives the same 500 that a
		// rarity of 100 would.
		int[] expected = { 1000, 200, 500, 0, 100 };
		for (int k = 0; k < 5; k++)
			Assert.InRange(drops.Count(d => (int)d.itemType == k), expected[k] - 4 * Math.Sqrt(expected[k]), expected[k] + 4 * Math.Sqrt(expected[k]));
	}

	[Fact]
	public void JambasBlastFallsOffLinearlyWithDistanceToNothingAtFiveMetres()
	{
		GameManager gm = Stage(10101);
		gm.monsterSpawner.enabled = false;
		GameObject blast = PhotonNetwork.PrefabCache["Jamba"].GetComponent<Jamba>().hitEffect;
		// Each pair is a distance and the damage expected there, 40 × (1 - d / 5) and nothing past
		// 5 m: 2.5 m gives 20, 3.75 m gives 10 and 5.5 m gives 0.
		foreach (float[] d in new[] { new[] { 0, 40f }, new[] { 2.5f, 20 }, new[] { 3.75f, 10 }, new[] { 5.5f, 0 } })
		{
			float before = Player.Health;
			GameObject crash = (GameObject)Object.Instantiate(blast, new Vector3(0, 1, 0.5f + d[0]), Quaternion.identity);   // d from the body's front
			// Health is read straight after TurnOn(40), so the blast deals its damage within that
			// call.
			crash.GetComponent<JambaCrash>().TurnOn(40);
			Assert.Equal(d[1], before - Player.Health);
		}
	}

	[Fact]
	public void JambaChasesAgainAfterItsBlast()
	{
		GameManager gm = Stage(10101);
		gm.monsterSpawner.enabled = false;
		// Instantiated through the network and given the stage's targets, so it chases the player.
		Monster jamba = PhotonNetwork.Instantiate("Jamba", new Vector3(0, 0, 5), Quaternion.identity, 0).GetComponent<Monster>();
		jamba.SetTargets(gm.targets);
		Until(() => Object.FindObjectOfType<JambaCrash>() != null);
		Play.Do("axis Vertical -1", "wait 1", "axis Vertical 0");               // the player backs off
		float z = jamba.transform.position.z;
		Play.Do("wait 1");
		// After its blast it follows the retreating player, more than 1 m in one second.
		Assert.True(jamba.transform.position.z < z - 1);
	}

	[Fact]
	public void EachDefenseObjectHasTheDifficultysTotalSplitOverTheSpawnPoints()
	{
		GameManager gm = Stage(10103, 3);
		Assert.Equal(3, Object.FindObjectsOfType<SpawnPointDefenseObject>().Length);
		// Difficulty 3's total of 1000 is split over the three points, 333.3 each, and the targets
		// are the three objects plus the player.
		Assert.All(gm.defenseObject, o => Assert.Equal(1000f / 3, o.health));
		Assert.Equal(4, gm.targets.Count);
	}
}
