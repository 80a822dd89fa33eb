// Stand-in for NGUI's UIInput: keeps the typed text; a real change runs onChange, Submit runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit list is running.</summary>
	public static UIInput current;

	/// <summary>Shows the text, or its own first text while the input is empty.</summary>
	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null)
			{
				if (mDefaultText == null) mDefaultText = label.text;
				label.text = value.Length > 0 ? value : mDefaultText;
			}
			Run(onChange);
		}
	}

	/// <summary>What pressing Enter (or Done on the keyboard) does.</summary>
	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = previous; }
	}
}
