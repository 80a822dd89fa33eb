/*
 * Tracks a destructible target's health from networked damage, keeps the health bar at the
 * remaining fraction, and at zero removes the object from the game's targets and destroys it
 * across the network.
 */
using UnityEngine;
using System.Collections;

public class DefenseObject : MonoBehaviour {

	public HealthBar healthBar = null;
	public float health = 0f;
	private float maxHealth = 0f;

	[HideInInspector]
	public bool isBroken = false;

	private void Start()
	{
        Debug.Log("DefenseObject - Start");
		// The starting inspector health becomes the maximum, so the bar fraction is health divided
		// by it.
		maxHealth = health;
		healthBar.UpdateHealthBar(1.0f);
	}

	[PunRPC]
	public void OnDamage(float damage, Transform from)
	{
		// Once broken, later hits are ignored, so destruction starts only once.
		if (isBroken == true) {
			return;
		}

		health -= damage;
		if (health <= 0) {
			isBroken = true;
			health = 0;
			StartCoroutine("DestroyObject");
		}

		float hpPer = health / maxHealth;
		healthBar.UpdateHealthBar(hpPer);
	}

	IEnumerator DestroyObject()
	{
		Singleton<GameManager>.Instance.targets.Remove(transform);
		PhotonNetwork.Destroy(gameObject);
		yield return null;
	}
}
