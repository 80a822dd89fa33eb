using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists of ints per monster tier; the code shown does not use them.
/// </summary>
[System.Serializable]
public class MonsterRate {
	public List<int> baseMonster;
	public List<int> bossMonster;
	public List<int> bigBossMonster;
}
