/*
 * Each frame turns the object to face along the main camera's forward direction, flattened to the
 * horizontal.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	void Update () {
		Vector3 v = Camera.main.transform.forward;
		v.y = 0;
		transform.rotation = Quaternion.LookRotation(v);
	}
}
