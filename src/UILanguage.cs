/*
 * UILabel subclass whose OnValueChange handler does nothing when called.
 */
using UnityEngine;

public class UILanguage : UILabel 
{
	private void OnValueChange()
	{
	}
}
