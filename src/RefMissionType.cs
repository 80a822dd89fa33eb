/*
 * Serializable mission type record with an object name and three int HP values: easy, normal and
 * hard.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefMissionType
{
	public string objName;

	public int easyHP;
	public int normalHP;
	public int hardHP;
}
