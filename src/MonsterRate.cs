using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Define_Monster keys of one episode, by monster tier.
/// </summary>
[System.Serializable]
public class MonsterRate {
	public List<int> baseMonster;
	public List<int> bossMonster;
	public List<int> bigBossMonster;
}
