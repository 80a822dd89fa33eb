// Stand-in for NGUI's UILabel: keeps its text and colour; nothing is drawn.
public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
