/*
 * At start, copies the playerSkin material of the FPSController on the root object onto this mesh.
 */
using UnityEngine;
using System.Collections;

public class MultiPlaySkin : MonoBehaviour {

	private MeshRenderer meshRenderer;

	void Awake() {
		meshRenderer = GetComponent<MeshRenderer>();
	}

	IEnumerator Start() {
		meshRenderer.material = transform.root.GetComponent<FPSController>().playerSkin;

		yield return null;
	}
}
