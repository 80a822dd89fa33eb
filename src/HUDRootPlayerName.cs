using UnityEngine;

/// <summary>
/// Marks the HUD object that player names are built under.
/// </summary>
public class HUDRootPlayerName : MonoBehaviour {

	public static GameObject go;

	void Awake () {
		go = this.gameObject;
	}
}
