/*
 * Publishes its own GameObject in a static field as the parent for spawned hit arrows.
 */
using UnityEngine;

public class InteractionRootHitArrow : MonoBehaviour {

	public static GameObject go;

	void Awake () {
		go = this.gameObject;
	}
}
