// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth and size; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>Sizes the widget to its content in NGUI; here there is no content to measure.</summary>
	public virtual void MakePixelPerfect() { }
}
