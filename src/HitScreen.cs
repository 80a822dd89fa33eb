/*
 * Hit overlay that destroys its own object the first time EndEvent is called; later calls do
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class HitScreen : MonoBehaviour {

	private bool onDestroy = false;

	public void EndEvent() {
		if(onDestroy) {
			return;
		}
		StartCoroutine("DestroyObject");
	}

	private IEnumerator DestroyObject() {
		onDestroy = true;
		Destroy(gameObject);
		yield return null;
	}
}
