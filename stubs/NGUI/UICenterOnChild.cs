// Stand-in for NGUI's UICenterOnChild: picks the child nearest the view's centre and springs the panel (its parent) to it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	GameObject mCenteredObject;
	bool mHasRest;
	Vector3 mRest;

	/// <summary>The child in the centre; the nearest one when none has been centred yet.</summary>
	public GameObject centeredObject
	{
		get
		{
			if (mCenteredObject == null || mCenteredObject.transform.parent != transform)
			{
				Transform nearest = Nearest();
				mCenteredObject = nearest != null ? nearest.gameObject : null;
			}
			return mCenteredObject;
		}
	}

	bool mStarted;

	protected virtual void Start()
	{
		mStarted = true;
		Recenter();
	}

	protected virtual void OnEnable()
	{
		if (mStarted) Recenter();
	}

	/// <summary>Centres on the active child nearest the centre (what NGUI does when a drag ends).</summary>
	public void Recenter()
	{
		Transform nearest = Nearest();
		if (nearest != null) CenterOn(nearest);
	}

	/// <summary>Makes target the centred child and springs the panel so that it sits in the centre.</summary>
	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		Transform panel = transform.parent;
		if (panel == null) return;
		SpringPanel.Begin(panel.gameObject, panel.localPosition - Offset(target), springStrength);
	}

	/// <summary>
	/// The view's centre is where the panel's origin sat when it was first seen (the panel's
	/// clipping moves with it, as a scroll view's does); a child's offset is measured from there in
	/// the panel's parent space.
	/// </summary>
	Vector3 Offset(Transform child)
	{
		Transform panel = transform.parent;
		if (panel == null) return child.localPosition;
		if (!mHasRest)
		{
			mRest = panel.localPosition;
			mHasRest = true;
		}
		Vector3 p = panel.parent != null ? panel.parent.InverseTransformPoint(child.position) : child.position;
		return p - mRest;
	}

	Transform Nearest()
	{
		Transform best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t == null || !t.gameObject.activeInHierarchy) continue;
			float d = Offset(t).sqrMagnitude;
			if (d < bestDistance)
			{
				bestDistance = d;
				best = t;
			}
		}
		return best;
	}
}
