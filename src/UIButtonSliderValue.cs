/*
 * Nudges the target slider up or down by 0.01 on each press down.
 */
using UnityEngine;

public class UIButtonSliderValue : MonoBehaviour 
{
	public UISlider target;
	public bool right;

	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			if(right)	target.value += 0.01f;
			else target.value -= 0.01f;
		}
	}
}
