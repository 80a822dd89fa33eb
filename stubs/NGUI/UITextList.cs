// Stand-in for NGUI's UITextList: keeps the last lines added and shows them, one a line, on its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	/// <summary>Where the lines are shown (the UILabel on this object when not set).</summary>
	public UILabel textLabel;
	/// <summary>How many lines are kept; older ones drop off.</summary>
	public int paragraphHistory = 100;

	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (mParagraphs.Count > paragraphHistory && mParagraphs.Count > 0) mParagraphs.RemoveAt(0);
		Refresh();
	}

	void Refresh()
	{
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}
