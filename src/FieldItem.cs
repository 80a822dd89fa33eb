/*
 * A placed pickup that acts at once on touching a Magnet trigger, with no pull toward the player.
 * A bullet box adds ammo to the current weapon outside melee, clamped the same way; a health box
 * heals the full max health plus shield. Either branch then runs Destroy, which hides the visual,
 * plays the sound and removes the object after it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class FieldItem : MonoBehaviour {

	public enum ItemType {
		BulletBox,
		HealthBox,
	}

	public ItemType itemType;
	public GameObject obj;
	public AudioSource audio;
	public AudioClip sound;

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Magnet") {
			EventTrigger();
		}
	}

	void EventTrigger() {
		if(itemType == ItemType.BulletBox) {
			FPSController controller = GameManager.Instance.player.GetComponent<FPSController>();
			if(controller.handType == FPSController.HandType.Melee) {
				// In melee, ammo goes to the first weapon slot, capped at bulletPerWeapon.
				// A fixed 50 rounds per box.
				controller.Weapons[0].bulletLeft += 50;
				if(controller.Weapons[0].bulletPerWeapon < controller.Weapons[0].bulletLeft) {
					controller.Weapons[0].bulletLeft = controller.Weapons[0].bulletPerWeapon;
				}
			} else {
				controller.currentWeapon.bulletLeft += 50;
				if(controller.currentWeapon.bulletPerWeapon < controller.currentWeapon.bulletLeft) {
					controller.currentWeapon.bulletLeft = controller.currentWeapon.bulletPerWeapon;
				}
			}
			GameManager.Instance.UpdateBulletInfo();
			StartCoroutine("Destroy");
		} else if (itemType == ItemType.HealthBox) {
			OnHealth health = GameManager.Instance.player.GetComponent<OnHealth>();
			float refHp = health.maxHealth + health.maxShield;
			// Heals by the whole combined pool, for example 150 with 100 health and 50 shield.
			health.Healing(refHp);
			GameManager.Instance.UpdateHealthInfo();
			StartCoroutine("Destroy");
		}
	}

	IEnumerator Destroy() {
		obj.SetActive(false);
		audio.PlayOneShot(sound, DataManager.Instance.gameOption.volumeSFX);
		yield return new WaitForSeconds(sound.length);
		Destroy(gameObject);
	}
}
