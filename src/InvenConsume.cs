/*
 * Serializable inventory entry for a consumable, with an ownership flag, a level and a byte count.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class InvenConsume
{
	public bool isHave;
	public byte level;	// 0 ~ 10
	public byte amount;
}
