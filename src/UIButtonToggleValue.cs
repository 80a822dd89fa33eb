/*
 * Flips the target toggle's value on each press down.
 */
using UnityEngine;

public class UIButtonToggleValue : MonoBehaviour 
{
	public UIToggle target;

	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			if(target.value == false)	target.value = true;
			else target.value = false;
		}
	}
}
