/// <summary>
/// A shop item owned once, with isHave and isMount flags that both start false.
/// </summary>
public class NonConsumable : ShopItem
{
	public bool isHave = false;
	public bool isMount = false;
}
