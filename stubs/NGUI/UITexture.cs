// Stand-in for NGUI's UITexture: keeps its texture; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
