using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Owned defense item; level is mostly used as its upgrade level.
/// </summary>
[Serializable]
public class InvenDefense
{
	public bool isHave;
	public byte level;  // level 은 대체로 업그레이드로 사용함.
	public byte skinType;
	
}
