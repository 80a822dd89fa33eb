/*
 * Fills one row of a shop list from product data. One overload is for items priced in an in-game
 * currency, showing a currency-type sprite. The other shows a bonus amount and a preformatted
 * price string.
 */
using UnityEngine;

public class ProductListPrefab : MonoBehaviour
{
	public UILocalize productName;
	public UISprite icon;
	public UILabel amount;
	public UILabel bonus;
	public UISprite buyType;
	public UILabel buyPrice;

	public void Initialize(string productName, string icon, int amount, byte buyType, int buyPrice, string objName)
	{
		// The localized name comes from objName, not from the productName argument.
		this.productName.key = objName;
		// Sprite names are built by prefix, so icon "gold" selects the sprite "Ui_gold".
		this.icon.spriteName = string.Concat("Ui_", icon);
		// Called after the sprite changes, so the widget is sized to the new sprite's pixel
		// dimensions.
		this.icon.MakePixelPerfect();
		this.amount.text = amount.ToString();

		if(null != this.buyType)
		{
			// For example, buyType 2 selects "buyType_2", the same naming RewardUI uses.
			this.buyType.spriteName = string.Concat("buyType_", buyType.ToString());
		}

		this.buyPrice.text = buyPrice.ToString();
	}


	public void Initialize(string productName, string icon, int amount, int bonus, string currencyCode, string price, string objName)
	{
		this.productName.key = objName;
		this.icon.spriteName = string.Concat("Ui_", icon);
		this.icon.MakePixelPerfect();
		this.amount.text = amount.ToString();

		// A zero bonus shows an empty label rather than "0".
		if(bonus == 0)
			this.bonus.text = string.Empty;
		else 
			this.bonus .text = bonus.ToString();
		
		this.buyPrice.text = price;
	}
}
