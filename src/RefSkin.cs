using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Skin reference data; health and addOption are its only fields.
/// </summary>
[Serializable]
public class RefSkin
{
	//hp 체력이나 보호막//
	public ObscuredInt health;
	public int[] addOption;
}
