// Stand-in for NGUI's UIToggle: an on/off value; a click flips it and a real change runs onChange.
// Toggles of one group are radio buttons: turning one on turns the others off, and none turns itself off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange list is running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>Non-zero: a radio group. startsActive: turned on (with onChange) at Start.</summary>
	public int group;
	public bool startsActive;

	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value) Set(value); }
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in FindObjectsOfType<UIToggle>()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		UIToggle previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
	}

	protected virtual void Start()
	{
		if (startsActive) value = true;
	}

	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}
}
