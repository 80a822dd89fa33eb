/*
 * Calls the current weapon's Ultimate once on each press down.
 */
using UnityEngine;

public class UIButtonFPSUltimateKey : MonoBehaviour 
{
	public void OnPress(bool pressed)
	{
		if(pressed)
		{
			Singleton<GameManager>.Instance.controller.currentWeapon.Ultimate();
		}
	}
}
