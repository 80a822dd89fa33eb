/*
 * Sets the attached UISprite's height on Awake to the screen-derived height, truncated to int.
 */
using UnityEngine;

public class HFixerUISprite : SimpleHeightFixer 
{
	void Awake()
	{
		UISprite sprite = transform.GetComponent<UISprite>();
		sprite.height = (int)GetHeight();
	}
}
