/*
 * Serializable record of byte codes for an achievement type, a mission type and a slot.
 */
using System;

[Serializable]
public class DefineAchievement {
	public byte achieveType;
	public byte missionType;
	public byte slotNum;
};
