/*
 * Non-consumable defense item; BuyItem sets isHave the first time, and a repeat call returns with
 * no change.
 */
using System;

[Serializable]
public class ShopItemDefense : NonConsumable
{
	public byte skinLength;
	public byte skinType;
	public int[] addOption;
	
	# region method
	public override void BuyItem()
	{
		if (isHave) { return; }
		isHave = true;
		//나머지는 그냥 변수초기상태..으로..보면되니까.
	}
	#endregion region
}
