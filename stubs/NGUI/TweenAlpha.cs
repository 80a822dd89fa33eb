// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	UIRect cachedRect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			return mRect;
		}
	}

	/// <summary>The widget's alpha (1 when there is no widget).</summary>
	public float value
	{
		get { return cachedRect != null ? cachedRect.alpha : 1f; }
		set { if (cachedRect != null) cachedRect.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
