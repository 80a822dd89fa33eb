/*
 * Serializable product record; amount and buyPrice are ObscuredInt from the AntiCheat library,
 * while the codes and names are plain fields.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class DefineProductList {
	public byte itemType;
	public byte slotNum;
	public string productIdentifiers;
	public ObscuredInt amount;
	public byte buyType;   //0: free, 1: gold, 2: cash
	public ObscuredInt buyPrice;
	public string objName;

};
