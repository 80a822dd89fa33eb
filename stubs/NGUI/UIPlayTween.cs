// Stand-in for NGUI's UIPlayTween: plays the tweens of one group on a target object (and its children if asked).
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	/// <summary>The object whose tweens play (this object when not set).</summary>
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	/// <summary>Rewinds each tween before it plays.</summary>
	public bool resetOnPlay = false;

	/// <summary>Plays the group's tweens forward or back; nothing plays while the target is inactive.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) return;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.ResetToBeginning();
			tw.Play(forward);
		}
	}
}
