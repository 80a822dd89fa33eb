using System;

[Serializable]
public class ShopItemSkin : NonConsumable
{
	
	# region method
	//고유한 스킨 처리에 대한 루틴이 있다면, 정의
	public override void BuyItem()
	{
		// Buying an item already owned changes nothing.
		if (isHave) { return; }
		isHave = true;
	}
	#endregion region
}
