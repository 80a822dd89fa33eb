using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Owned skin; false means it has not been bought.
/// </summary>
[Serializable]
public class InvenSkin
{
	public bool isHave = false;  //데이터가 없을 시, 구매가 되어있지 않다는 의미.
}
