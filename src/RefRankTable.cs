/*
 * Serializable rank row: a byte rank, with obscured exp needed and obscured gold and gem rewards.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefRankTable
{
	public byte rank;
	public ObscuredInt needExp;
	public ObscuredInt rewardGold;
	public ObscuredInt rewardGem;
}
