/*
 * Passes the jump button's press state to the FPS touch controller while it is held.
 */
using UnityEngine;

public class UIButtonFPSJump : MonoBehaviour 
{
	public void OnPress(bool pressed)
	{
		Singleton<GameManager>.Instance.controller.FPSTouch.WindowJumpBtnPressed = pressed;
	}
}
