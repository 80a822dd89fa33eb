/*
 * Adds the hit-screen prefab as a child of the root that InteractionRootHitScreen registered in
 * Awake.
 */
using UnityEngine;

public class InteractionHitScreen : MonoBehaviour {

	public GameObject prefab;
	
	void Start () {
		if(InteractionRootHitScreen.go == null) {
			Debug.LogError("InteractionRootHitScreen 을 찾을 수 없습니다.");
			return;
		}
	}

	public void ShowHitScreen() {
		NGUITools.AddChild(InteractionRootHitScreen.go, prefab);
	}
}
