// Stand-in for NGUI's UILocalize: sets the UILabel (or UISprite) on its object from Localization.Get(key).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	string mKey = "";
	bool mStarted;

	/// <summary>The table key; setting it after Start relabels at once. Empty takes the label's text.</summary>
	public string key
	{
		get { return mKey; }
		set
		{
			mKey = value ?? "";
			if (mStarted) Relabel();
		}
	}

	/// <summary>Shows this text now (a label's text, or a sprite's name); empty is ignored.</summary>
	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UIWidget w = GetComponent<UIWidget>();
			UILabel label = w as UILabel;
			UISprite sprite = w as UISprite;
			if (label != null) label.text = value;
			else if (sprite != null)
			{
				sprite.spriteName = value;
				sprite.MakePixelPerfect();
			}
		}
	}

	protected virtual void OnEnable()
	{
		if (mStarted) Relabel();
	}

	protected virtual void Start()
	{
		mStarted = true;
		Relabel();
	}

	/// <summary>Shows the key's text in the current language (Localization calls it on a change).</summary>
	public void Relabel()
	{
		if (string.IsNullOrEmpty(mKey))
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) mKey = label.text;
		}
		if (!string.IsNullOrEmpty(mKey)) value = Localization.Get(mKey);
	}
}
