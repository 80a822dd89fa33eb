/*
 * Serializable monster definition; gold is a byte, so it stays between 0 and 255.
 */
using System;

[Serializable]
public class DefineMonster {
	public byte episode;
	public byte monsterType;
	
	public string objName;	
	
	public int exp;
	public int health;
	public int damage;
	public byte gold;
};
