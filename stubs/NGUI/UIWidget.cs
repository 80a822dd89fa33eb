// Stand-in for NGUI's UIWidget: keeps colour, alpha and height; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>Sizes the widget to its content in NGUI; here there is no content to measure.</summary>
	public virtual void MakePixelPerfect() { }
}
