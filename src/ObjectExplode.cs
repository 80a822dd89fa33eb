using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The thrown grenade: after delay it explodes once, and each target with a Body collider within
/// explosionRadius takes the grenade's amount, falling off with distance as JambaCrash's does.
/// Every client makes its own copy; only the owner's copy deals the damage. The thrower and, in a
/// team match, the thrower's team are spared.
/// </summary>
public class ObjectExplode : MonoBehaviour {

	public string objName = "Grenade";
	public float delay = 2.0f;
	public GameObject explodeEffect;
	public AudioSource audio;
	public float explosionRadius = 5.0f;
	public AudioClip explosionSound;

	private PhotonPlayer owner;
	private int explosionDamage;

	public void TurnOn(PhotonPlayer owner, int amount) {
		this.owner = owner;
		explosionDamage = amount;
		StartCoroutine(Explode());
	}

	private IEnumerator Explode() {
		yield return new WaitForSeconds(delay);

		explodeEffect.SetActive(true);
		audio.PlayOneShot(explosionSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);

		if(owner.isLocal) {
			List<Transform> hitTargets = new List<Transform>();
			foreach(Collider other in Physics.OverlapSphere(transform.position, explosionRadius)) {
				Transform target = other.transform.root;
				if(other.tag != "Body" || hitTargets.Contains(target) || target == (Transform)owner.TagObject) continue;
				hitTargets.Add(target);

				PhotonView pv = target.gameObject.GetPhotonView();
				PunTeams.Team team = pv.owner.GetTeam();
				if(team == owner.GetTeam() && team != PunTeams.Team.none) continue;

				// At 2 of 5 units, 200 becomes 120, and nothing at the edge.
				float distance = Vector3.Distance(other.ClosestPointOnBounds(transform.position), transform.position);
				float hitDamage = Mathf.FloorToInt((1.0f - Mathf.Clamp01(distance / explosionRadius)) * explosionDamage);

				pv.RPC("TakeDamage", pv.owner, hitDamage, false, owner.ID, objName);
				Singleton<GameManager>.Instance.playDataRecord.damageGiven += hitDamage;
			}
		}

		// Stays 2 seconds so the effect and sound can play out.
		yield return new WaitForSeconds(2.0f);
		Destroy(gameObject);
	}
}
