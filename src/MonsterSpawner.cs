/*
 * Spawns networked monsters at scene spawn points on a fixed timer for the current stage.
 * Initialize copies the spawn count, chances and health scale from the stage table and collects
 * every SpawnPointEnemy. Update then counts down duration and calls Spawn at a random point until
 * spawnLength monsters exist. Spawn rolls for a normal or boss monster, rolls again for one of
 * three slots, creates it through Photon and applies table stats, then stage and difficulty
 * multipliers. Boss spawns also show a warning panel and effect.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MonsterSpawner : MonoBehaviour
{
	public byte spawnLength;
	public byte baseChance;
	public byte bossChance;
	public bool bigBoss;
	public float health;

	/// <summary>
	/// Seconds between spawns. Awake also uses it as the first delay, so the first monster appears
	/// one duration after the component wakes.
	/// </summary>
	public float duration = 3.0f;
	float rateTime;

	int minValue = 1;
	int maxValue = 100;

	SpawnPointEnemy[] spawnPointEnemy;
	int spawnPointLength;

	int spawnCount;

	/// <summary>
	/// Must run before the timer first expires, since Update indexes the spawn point array filled
	/// here. Calling it again restarts the count at zero.
	/// </summary>
	public void Initialize()
	{
		int curStageIdx = Singleton<DataManager>.Instance.selectStage.stageIdx;

		DefineStage stage = Singleton<DBTableManager>.Instance.defineStage[curStageIdx];

		spawnLength = stage.spawnLength;
		baseChance = stage.baseChance;
		bossChance = stage.bossChance;
		bigBoss = stage.bigBoss;
		health = stage.health;

		spawnPointEnemy = GameObject.FindObjectsOfType<SpawnPointEnemy>();
		spawnPointLength = spawnPointEnemy.Length;

		spawnCount = 0;
	}

	void Awake()
	{
		rateTime = duration;
	}

	void Update()
	{
		rateTime -= Time.deltaTime;

		if (rateTime <= 0)
		{
			// The limit is checked only when the timer expires, so after the last spawn the
			// component stays on for one more duration before disabling itself.
			if (spawnCount >= spawnLength)
			{
				this.enabled = false;
				return;
			}

			// The int overload of Random.Range excludes its maximum, so r runs from 0 to
			// spawnPointLength - 1.
			int r = Random.Range(0, spawnPointLength);
			Spawn(spawnPointEnemy[r].trans);

			spawnCount++;

			rateTime = duration;
		}
	}

	void Spawn(Transform trans)
	{
		// A roll from 1 to baseChance gives a normal monster and any higher roll a boss. For
		// example, baseChance 70 makes rolls 1-70 normal and 71-100 boss, and baseChance 0 makes
		// every spawn a boss.
		int rand = GetRandomValue();
		
		// 일반
		if (rand >= 1 && rand <= baseChance)
		{
			// A second roll picks the slot in monsterRate[0].baseMonster: 1-40 gives slot 0, 41-80
			// slot 1 and 81-100 slot 2. The slot holds an index into defineMonster, whose objName
			// is the prefab name passed to Photon.
			rand = GetRandomValue();
			if (rand >= 1 && rand <= 40)		// base 40%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[0];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				// Every branch repeats this setup. MonsterDataInit must come before
				// MonsterUpgrade, because the multipliers scale the values it writes.
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);
			}
			else if (rand >= 41 && rand <= 80)	// mini 40%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[1];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);
			}
			else if (rand >= 81 && rand <= 100)	// long 20%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].baseMonster[2];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);
			}
		}
		// 보스
		else
		{
			// Boss slots split the roll into 1-34, 35-67 and 68-100 over bossMonster, and the
			// warning prefab at the same index is shown.
			rand = GetRandomValue();

			if (rand >= 1 && rand <= 34)		// base 34%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[0];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);

				// The warning is a local object, not a networked one. It is parented under
				// RootWarningUI.tr with its local position and scale reset.
				GameObject warning = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[0]);
				warning.transform.parent = RootWarningUI.tr;
				warning.transform.localPosition = Vector3.zero;
				warning.transform.localScale = Vector3.one;

				Singleton<GameManager>.Instance.ShowEffectFX("Warning");
			}
			else if (rand >= 35 && rand <= 67)	// mini 33%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[1];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);

				GameObject warning = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[1]);
				warning.transform.parent = RootWarningUI.tr;
				warning.transform.localPosition = Vector3.zero;
				warning.transform.localScale = Vector3.one;

				Singleton<GameManager>.Instance.ShowEffectFX("Warning");
			}
			else if (rand >= 68 && rand <= 100)	// long 33%
			{
				int prefebIndex = Singleton<DBTableManager>.Instance.monsterRate[0].bossMonster[2];
				DefineMonster monsterData = Singleton<DBTableManager>.Instance.defineMonster[prefebIndex];

				string findMonsterName = monsterData.objName;

				GameObject go = PhotonNetwork.Instantiate(findMonsterName, trans.position, trans.rotation, 0);

				Monster monster = go.GetComponent<Monster>();
				monster.SetTargets(Singleton<GameManager>.Instance.targets);
				monster.alreadyFind = true;

				MonsterDataInit(monster, monsterData);
				MonsterUpgrade(monster);

				GameObject warning = Instantiate(Singleton<GameManager>.Instance.panelWarning.prefab[2]);
				warning.transform.parent = RootWarningUI.tr;
				warning.transform.localPosition = Vector3.zero;
				warning.transform.localScale = Vector3.one;

				Singleton<GameManager>.Instance.ShowEffectFX("Warning");
			}
		}
	}

	/// <summary>
	/// Replaces the spawned monster's stats with the table values.
	/// </summary>
	void MonsterDataInit(Monster target, DefineMonster defineData)
	{
		target.monsterData.exp = defineData.exp;
		target.monsterData.health = defineData.health;
		target.monsterData.damage = defineData.damage;
		target.monsterData.gold = defineData.gold;
	}

	/// <summary>
	/// Health is scaled twice, first by the stage factor and then by the difficulty factor. Gold
	/// and exp are truncated to int, so gold 15 at a 1.5 multiplier becomes 22.
	/// </summary>
	void MonsterUpgrade(Monster monster)
	{
		monster.monsterData.health *= health;

		byte curdif = Singleton<DataManager>.Instance.selectStage.difficult;

		monster.monsterData.damage *= Singleton<DBTableManager>.Instance.defineDifficult[curdif].attack;
		monster.monsterData.health *= Singleton<DBTableManager>.Instance.defineDifficult[curdif].health;
		monster.monsterData.gold = (int)(monster.monsterData.gold * Singleton<DBTableManager>.Instance.defineDifficult[curdif].gold);
		monster.monsterData.exp = (int)(monster.monsterData.exp * Singleton<DBTableManager>.Instance.defineDifficult[curdif].exp);
	}

	/// <summary>
	/// Returns 1 to 100 inclusive, because the int overload of Random.Range excludes its upper
	/// bound.
	/// </summary>
	int GetRandomValue()
	{
		return Random.Range(minValue, maxValue + 1);
	}
}
