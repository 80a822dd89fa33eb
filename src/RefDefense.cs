/*
 * Serializable defense reference with an obscured defense value, a plain addOption array and an
 * obscured lv array.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefDefense
{
	public ObscuredInt defense;
	public int[] addOption;
	public ObscuredInt[] lv;
}
