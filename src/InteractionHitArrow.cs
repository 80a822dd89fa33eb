/*
 * Spawns a HitArrow prefab under the root registered by InteractionRootHitArrow and aims it from
 * player to target; Start only logs an error if no root has registered.
 */
using UnityEngine;

public class InteractionHitArrow : MonoBehaviour {

	public GameObject prefab;
	private HitArrow mHitArrow;

	void Start () {
		if(InteractionRootHitArrow.go == null) {
			Debug.LogError("InteractionRootHitArrow 을 찾을 수 없습니다.");
			return;
		}
	}

	public void ShowHitArrow(Transform player, Transform target) {
		GameObject go = NGUITools.AddChild(InteractionRootHitArrow.go, prefab);
		mHitArrow = go.GetComponentInChildren<HitArrow>();
		mHitArrow.Initialize(player, target);
	}
}
