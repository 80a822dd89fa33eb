/*
 * Steps the language option left or right through Localization.knownLanguages, wrapping at both
 * ends, and applies it through OptionManager.
 */
using UnityEngine;

public class UIButtonLanguageValue : MonoBehaviour 
{
	public UILabel target;
	public bool right;

	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			string key = target.text;
			int length = Localization.knownLanguages.Length;
			int index = 0;

			for(int i = 0; i < length; ++i)
			{
				// The last match wins. If no language matches the label text, the index stays 0.
				if(key == Localization.knownLanguages[i]) index = i;
			}

			if(right)
			{
				++index;
				// Example: with three languages, index 2 stepped right becomes 0.
				if(length <= index) index = 0;
			}
			else
			{
				--index;
				if(index < 0) index = length - 1;
			}

			GameObject.Find("_MainManager").GetComponent<OptionManager>().SetOptionLanguage(Localization.knownLanguages[index]);
		}
	}
}
