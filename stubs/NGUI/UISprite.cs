// Stand-in for NGUI's UISprite: keeps its sprite name; nothing is drawn.
public class UISprite : UIWidget
{
	string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}
}
