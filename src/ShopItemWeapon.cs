/*
 * Non-consumable weapon item; BuyItem marks it owned once and leaves haveScroll and techLevel
 * unchanged.
 */
using System;

[Serializable]
public class ShopItemWeapon : NonConsumable
{
	public byte haveScroll;
	public byte techLevel;
	# region method
	public override void BuyItem()
	{
		if (isHave) { return; }
		isHave = true;
	}
	#endregion region
}
