using UnityEngine;

/// <summary>
/// Marks the HUD object that health bars are built under.
/// </summary>
public class HUDRootHealthBar : MonoBehaviour {

	public static GameObject go;

	void Awake () {
		go = this.gameObject;
	}
}
