/*
 * A one-shot explosion: TurnOn sets the damage and starts it, and the explode flag makes any
 * repeat call do nothing. It shows the effect, plays the sound, sends a damage RPC to the master
 * client for each Player-tagged collider within the radius, and destroys itself after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class JambaCrash : MonoBehaviour {

	private bool explode = false;
	public GameObject explodeEffect;
	public AudioSource audio;
	public Transform explosionTransform;
	public float explosionRadius = 5.0f;
	public float explosionDamage = 50.0f;
	public AudioClip explosionSound;

	public void TurnOn(float setDamage) {
		explosionDamage = setDamage;
		ExplodeBegan();
	}

	private void ExplodeBegan() {
		if (explode) {
			return;
		}
		
		explode = true;
		StartCoroutine(Explode());
	}
	
	private IEnumerator Explode() {
		transform.eulerAngles = Vector3.zero;
		explodeEffect.SetActive(true);
		audio.PlayOneShot(explosionSound, DataManager.Instance.gameOption.volumeSFX);
		Collider[] colliders = Physics.OverlapSphere(explosionTransform.position, explosionRadius);
		
		foreach(Collider other in colliders) {
			Vector3 closestPoint = other.ClosestPointOnBounds(explosionTransform.position);
			float distance = Vector3.Distance(closestPoint, explosionTransform.position);
			
			// Linear falloff from the nearest bounds point, then floored: with radius 5 and damage
			// 50, a player 2 units away takes 30.
			float hitDamage = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			hitDamage *= explosionDamage;
			hitDamage = Mathf.FloorToInt(hitDamage);
			
			if(other.transform.tag == "Player") {
				other.gameObject.GetPhotonView().RPC("OnDamage", PhotonTargets.MasterClient, hitDamage, explosionTransform);
			}
		}
		
		yield return new WaitForSeconds(2.0f);
		Destroy(gameObject);
	}
}
