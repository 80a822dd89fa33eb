/*
 * Handles the Escape key by clicking the most recently registered button, or, with none registered
 * on the GameMain scene, showing an exit alert; the key is ignored while startMode is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidKeyManager : Singleton<AndroidKeyManager> {

	public List<UIButton> buttons = new List<UIButton>();

	protected override void OnDestroy() {
		// Walks backwards so removals made while objects deactivate don't skip entries.
		for ( int i = buttons.Count - 1; i >= 0; i-- ) {
			buttons[i].gameObject.SetActive(false);
		}
		base.OnDestroy();
	}
	
	void Update () {

		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			if ( Singleton<DataManager>.Instance.startMode ) {
				return;
			}
			
			if ( buttons.Count == 0 ) {
				if ( Application.loadedLevelName == "GameMain" ) {
					string[] exitBtnName = {"Yes", "No"};
					EtceteraAndroid.showAlert("Exit?", string.Empty, exitBtnName[0], exitBtnName[1]);
				}
			}
			else {
				int idx = buttons.Count - 1;
				buttons[idx].SendMessage("OnClick");
			}
		}

	}
}
