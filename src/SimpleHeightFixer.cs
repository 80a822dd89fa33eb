/*
 * Gives subclasses a height that scales the screen to a fixed 1136 width and subtracts offset.
 */
using UnityEngine;

public class SimpleHeightFixer : MonoBehaviour 
{
	private Vector2 defaultScreenSize = new Vector2(1136, 639);
	public float offset = 64;
	
	protected float GetHeight()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		// Example: on a 1920x1080 screen, 1136/1920*1080 = 639, minus 64 gives 575.
		float height = (( defaultScreenSize.x / screenSize.x ) * screenSize.y) - offset;
		
		return height;
	}
}
