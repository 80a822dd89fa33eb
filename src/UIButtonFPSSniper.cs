/*
 * Sniper button: while held, it calls the weapon's Ultimate every frame. On release it fires, if
 * the weapon can fire and is not reloading.
 */
using UnityEngine;

public class UIButtonFPSSniper : MonoBehaviour 
{
	private bool press = false;

	void OnDisable()
	{
		// Clears the held state so Ultimate does not resume when the button is enabled again.
		press = false;
	}

	public void OnPress(bool pressed)
	{
		press = pressed;
		
		// Firing happens on release, so holding the button acts as the aim phase.
		if(pressed == false)
		{
			if(Singleton<GameManager>.Instance.controller.currentWeapon.canFire && !Singleton<GameManager>.Instance.controller.reload)
				Singleton<GameManager>.Instance.controller.FPSTouch.WindowFireBtnPressed = true;
		}
	}

	void Update()
	{
		if(press)
		{
			Singleton<GameManager>.Instance.controller.currentWeapon.Ultimate();
		}	
	}
}
