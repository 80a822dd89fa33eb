public class ShopItem : Item
{
	
	# region method
	/// <summary>
	/// Does nothing here; each subclass sets its own purchase effect.
	/// </summary>
	public virtual void BuyItem()
	{
		//  구매 처리에 대한 루틴을 개별에서 정의..
	}

	#endregion region
}
