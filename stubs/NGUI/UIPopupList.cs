// Stand-in for NGUI's UIPopupList: a list of items and the chosen one; a real change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange list is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>Shows the chosen item, when set.</summary>
	public UILabel textLabel;

	string mSelectedItem;

	/// <summary>The chosen item (the host sets it as picking from the open list would).</summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			if (textLabel != null) textLabel.text = value;
			UIPopupList previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	/// <summary>With nothing chosen yet, the first item is.</summary>
	protected virtual void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
	}
}
