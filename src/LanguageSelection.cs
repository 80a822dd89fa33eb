using UnityEngine;

/// <summary>
/// Changes the language based on the selection in the UIPopupList (drop-down list).
/// This isn't the only way of accomplishing this kind of result, but it's probably the easiest.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	
	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// The list is filled before Start adds the change handler, so setting its value here does
		// not switch the language.
		Refresh();
	}
	
	void Start () { EventDelegate.Add(mList.onChange, delegate(){
		Localization.language = UIPopupList.current.value; });
	}
	
	/// <summary>
	/// Update the dialog's contents to show the list of valid choices.
	/// </summary>
	
	public void Refresh ()
	{
		// With no known languages the list keeps its previous items.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}
	}
}
