/*
 * Serializable drop entry with byte item type, rarity and chance, plus an object name.
 */
using System;

[Serializable]
public class DefineDropRate {
	public byte itemType;
	public byte rarity;
	public byte chance;
	public string objName;
};
