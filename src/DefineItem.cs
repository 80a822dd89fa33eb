/*
 * Serializable item definition; only buyPrice uses the AntiCheat ObscuredInt type, and the other
 * fields are plain.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class DefineItem {
	public byte itemType;
	public byte partType;
	public byte weaponClass;
	public byte slotNum;
	public byte buyType;	//0: free, 1: gold, 2: cash
	public ObscuredInt buyPrice;
	public string objName;
};
