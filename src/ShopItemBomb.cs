/*
 * Consumable shop item; each BuyItem call adds one to the byte amount.
 */
using System;

[Serializable]
public class ShopItemBomb : Consumable
{	
	# region method

	public override void BuyItem()
	{
		amount = (byte)(amount + 1);
	}
	
	#endregion region
	
	
}
