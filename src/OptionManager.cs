/*
 * Links the option panel widgets to the GameOption stored in DataManager. InitializeOption copies
 * saved values into the sliders and toggles, one group at a time (Control, Game, Sound) or all at
 * once. Each Set handler stores its value, saves, and then calls InitializeOption for its own
 * group, so the widgets are always redrawn from saved data rather than from their own state. Some
 * handlers also apply the change right away: GameManager for the controls, Localization for the
 * language, and BGMManager's audio source for music volume. ResetOption restores one group's
 * defaults, chosen by the button's name.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {

	public Transform optionSensitivity;
	public Transform optionAutoFire;
	public Transform optionLeftControl;
	public Transform optionInventCam;

	public Transform optionLanguage;
	public Transform optionShowBlood;
	public Transform optionShowDamage;

	public Transform optionVolumeSFX;
	public Transform optionVolumeBGM;

	/// <summary>
	/// Only the groups that match type are touched; All matches all three blocks.
	/// </summary>
	public void InitializeOption(OptionSetting type) {
		GameOption op = Singleton<DataManager>.Instance.gameOption;
		
		if(type == OptionSetting.Control || type == OptionSetting.All) {
			float sensitivity	= op.sensitivity;
			bool autoFire 		= op.autoFire;
			bool leftControl	= op.leftControl;
			bool invertCam		= op.invertCam;
		
			optionSensitivity.GetComponent<UISlider>().value = sensitivity;
			optionAutoFire.GetComponent<UIToggle>().value = autoFire;
			optionLeftControl.GetComponent<UIToggle>().value = leftControl;
			optionInventCam.GetComponent<UIToggle>().value = invertCam;
			
			// The auto fire toggle only changes its label text, while the other toggles also
			// change their background sprite.
			if(autoFire) {
				optionAutoFire.FindChild("Label").GetComponent<UILabel>().text = "ON";
			} else {
				optionAutoFire.FindChild("Label").GetComponent<UILabel>().text = "OFF";
			}
			if(leftControl) {
				// An active toggle uses the "_overay" background sprite and the label "ON"; an
				// inactive one uses the plain sprite and "OFF".
				optionLeftControl.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option_overay";
				optionLeftControl.FindChild("Label").GetComponent<UILabel>().text = "ON";
			} else {
				optionLeftControl.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option";
				optionLeftControl.FindChild("Label").GetComponent<UILabel>().text = "OFF";
			}
			if(invertCam) {
				optionInventCam.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option_overay";
				optionInventCam.FindChild("Label").GetComponent<UILabel>().text = "ON";
			} else {
				optionInventCam.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option";
				optionInventCam.FindChild("Label").GetComponent<UILabel>().text = "OFF";
			}
		}
			
		// game

		if(type == OptionSetting.Game || type == OptionSetting.All) {
			// The label shows the stored language value as it is, not a translated name.
			string language		= op.language.ToString();	
			bool showBlood		= op.showBlood;
			bool showDamage		= op.showDamage;

			// Language is the only widget tested for null, so it may be left unassigned; every
			// other option Transform must be set or this method throws.
			if(optionLanguage != null) {
				optionLanguage.FindChild("Label").GetComponent<UILabel>().text = language;
			}
			optionShowBlood.GetComponent<UIToggle>().value = showBlood;
			optionShowDamage.GetComponent<UIToggle>().value = showDamage;
			if(showBlood) {
				optionShowBlood.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option_overay";
				optionShowBlood.FindChild("Label").GetComponent<UILabel>().text = "ON";
			} else {
				optionShowBlood.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option";
				optionShowBlood.FindChild("Label").GetComponent<UILabel>().text = "OFF";
			}
			if(showDamage) {
				optionShowDamage.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option_overay";
				optionShowDamage.FindChild("Label").GetComponent<UILabel>().text = "ON";
			} else {
				optionShowDamage.FindChild("Background").GetComponent<UISprite>().spriteName = "Popup_btn2_option";
				optionShowDamage.FindChild("Label").GetComponent<UILabel>().text = "OFF";
			}
		}
				
		// sound

		if(type == OptionSetting.Sound || type == OptionSetting.All) {
			float volumeSFX		= op.volumeSFX;
			float volumeBGM		= op.volumeBGM;
			
			optionVolumeSFX.GetComponent<UISlider>().value = volumeSFX;
			optionVolumeBGM.GetComponent<UISlider>().value = volumeBGM;
		}
	}

	// EventHandler

	public void SetOptionSensitivity(float value) {
		// The value is saved before InitializeOption runs because the refresh reads back from
		// DataManager, not from the argument.
		Singleton<DataManager>.Instance.gameOption.sensitivity = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Control);
		// GameManager receives the change only when the loaded scene is not named GameMain; in
		// GameMain the value is just stored.
		if(Application.loadedLevelName != "GameMain") {
			Singleton<GameManager>.Instance.ApplyOptionControlSensitivity();				
		}
	}

	public void SetOptionAutoFire(bool value) {
		Singleton<DataManager>.Instance.gameOption.autoFire = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Control);
		if(Application.loadedLevelName != "GameMain") {
			Singleton<GameManager>.Instance.ApplyOptionControlAutoFire();				
		}
	}
	public void SetOptionLeftControl(bool value) {
		Singleton<DataManager>.Instance.gameOption.leftControl = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Control);
		if(Application.loadedLevelName != "GameMain") {
			Singleton<GameManager>.Instance.ApplyOptionControlLeftControl();				
		}
	}
	public void SetOptionInvertCam(bool value) {
		Singleton<DataManager>.Instance.gameOption.invertCam = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Control);
		if(Application.loadedLevelName != "GameMain") {
			Singleton<GameManager>.Instance.ApplyOptionControlInvertCam();				
		}
	}
	
	public void SetOptionLanguage(string value) {
		Singleton<DataManager>.Instance.gameOption.language = value;
		Singleton<DataManager>.Instance.SaveData();
		// Setting Localization.language switches the active UI language immediately, alongside the
		// saved value.
		Localization.language = value;
		InitializeOption(OptionSetting.Game);
	}
	
	public void SetOptionShowBlood(bool value) {
		Singleton<DataManager>.Instance.gameOption.showBlood = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Game);
	}
	public void SetOptionShowDamage(bool value) {
		Singleton<DataManager>.Instance.gameOption.showDamage = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Game);
	}
	
	public void SetOptionVolumeSFX(float value) {
		Singleton<DataManager>.Instance.gameOption.volumeSFX = value;
		Singleton<DataManager>.Instance.SaveData();
		InitializeOption(OptionSetting.Sound);
	}
	public void SetOptionVolumeBGM(float value) {
		Singleton<DataManager>.Instance.gameOption.volumeBGM = value;
		Singleton<DataManager>.Instance.SaveData();
		// Only music volume is pushed to an audio source here; SFX volume in the handler above is
		// just stored and saved.
		Singleton<BGMManager>.Instance.audio.volume = value;
		InitializeOption(OptionSetting.Sound);
	}
	
	// reset
	public void ResetOption(Transform button) {
		if(button.name == "Button_Reset_Control") {
			Singleton<DataManager>.Instance.InitOptionData(OptionSetting.Control);
			Singleton<DataManager>.Instance.SaveData();
			InitializeOption(OptionSetting.Control);
		}
		else if(button.name == "Button_Reset_Game") {
			Singleton<DataManager>.Instance.InitOptionData(OptionSetting.Game);
			Singleton<DataManager>.Instance.SaveData();
			InitializeOption(OptionSetting.Game);
		}
		else if(button.name == "Button_Reset_Sound") {
			Singleton<DataManager>.Instance.InitOptionData(OptionSetting.Sound);
			Singleton<DataManager>.Instance.SaveData();
			InitializeOption(OptionSetting.Sound);
		}
	}
}
