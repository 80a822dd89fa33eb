// Stand-in for NGUI's UIRect: the right anchor point a widget keeps; nothing is laid out.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: a relative point on its target and an absolute pixel offset.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint rightAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
}
