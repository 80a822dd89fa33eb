/*
 * Auto-fire toggle that flips the gameOption.autoFire setting on release and updates the button
 * sprite and label to the new state.
 */
using UnityEngine;

public class UIButtonLeftControl : MonoBehaviour 
{
	public UISprite buttonSprite;
	public UILabel label;
	public string spriteNameNormal;
	public string spriteNamePress;

	private void OnPress(bool pressed)
	{
		if(!pressed) ChangeMode();
	}

	private void ChangeMode()
	{
		bool autoFire = Singleton<DataManager>.Instance.gameOption.autoFire;
		
		// Turning the option on shows the normal sprite and "ON". Turning it off shows the pressed
		// sprite and "OFF".
		if(autoFire == false)
		{
			buttonSprite.spriteName = spriteNameNormal;
			label.text = "ON";
			Singleton<DataManager>.Instance.gameOption.autoFire = true;
		}
		else
		{
			buttonSprite.spriteName = spriteNamePress;
			label.text = "OFF";
			Singleton<DataManager>.Instance.gameOption.autoFire = false;
		}
	}
}
