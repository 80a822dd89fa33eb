using UnityEngine;
using System.Collections;

/// <summary>
/// The hit flash of a monster: its renderers take hitColor for flashTime.
/// </summary>
public class HitInteraction : MonoBehaviour {

	public Renderer[] renderers;
	public Color hitColor = Color.red;
	public float flashTime = 0.1f;

	public IEnumerator TurnOn() {
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.color = hitColor;
		}
		yield return new WaitForSeconds(flashTime);
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.color = Color.white;
		}
	}
}
