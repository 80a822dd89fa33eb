/*
 * Registers this object's UIButton with AndroidKeyManager while enabled, so the Escape key can
 * press it.
 */
using UnityEngine;

public class AndroidKeyButton : MonoBehaviour {
	
	UIButton target;

	void Awake() {
		target = GetComponent<UIButton>();
	}

	void OnEnable() {
		Singleton<AndroidKeyManager>.Instance.buttons.Add(target);
	}

	void OnDisable() {
		Singleton<AndroidKeyManager>.Instance.buttons.Remove(target);
	}

}
