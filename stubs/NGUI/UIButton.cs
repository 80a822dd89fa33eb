// Stand-in for NGUI's UIButton: runs its onClick delegates when it gets the OnClick message and is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>The object whose UISprite shows the button's sprite (this object when not set).</summary>
	public GameObject tweenTarget;

	bool mIsEnabled = true;
	string mNormalSprite;

	/// <summary>False makes the button ignore clicks (NGUI turns its collider off).</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	/// <summary>The sprite shown in the normal state; setting it sets the target UISprite's name.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite != null) return mNormalSprite;
			UISprite sprite = targetSprite;
			return sprite != null ? sprite.spriteName : null;
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = targetSprite;
			if (sprite != null && !string.IsNullOrEmpty(value)) sprite.spriteName = value;
		}
	}

	UISprite targetSprite
	{
		get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); }
	}

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = previous; }
	}
}
