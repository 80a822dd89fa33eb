using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Owned weapon; level covers skill use and upgrades.
/// </summary>
[Serializable]
public class InvenWeapon
{
	public bool isHave = false;
	public byte level;  //스킬 사용, 업그레이드 등
	public byte skinType;
}
