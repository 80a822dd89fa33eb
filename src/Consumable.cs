/// <summary>
/// A shop item that keeps a count of units in a byte, 0 to 255.
/// </summary>
public class Consumable : ShopItem
{
	public byte amount;
}
