/*
 * Serializable play statistics: kills by weapon category, headshots, deaths, revivals, gold and
 * cash collected and spent, bullets used, play count, and play time held as a long.
 */
using System;

[Serializable]
public class UserHistory {
	public int killTotal;
	public int killMelee;
	public int killPrimary;
	public int killSecondary;
	public int headShotCnt;
	public int deathCnt;
	public int revivalCnt;
	public int collectedGold;
	public int collectedCash;
	public int consumptionGold;
	public int consumptionCash;
	public int consumptionBullet;
	public int gamePlayCnt;
	public long gamePlayTime;
}
