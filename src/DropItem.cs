/*
 * A dropped pickup that is flung on spawn, pulled toward the player once it enters a Magnet
 * trigger, and then credited by its type. Update lerps it in until it is within 0.25 units, and
 * GetItem then applies the reward and runs DestroyObject. DestroyObject hides the visual, plays
 * the pickup sound and removes the object when the sound ends. The alreadyGet flag keeps the
 * approach path from crediting again, including after the timed pickup.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent (typeof (AudioSource))]
public class DropItem : MonoBehaviour {

	public enum ItemType {
		Money,
		Bullet,
		Heart,
		Gem,
		UpgradeScroll,
	}

	public ItemType itemType;
	public Rigidbody rigidBody;
	/// <summary>
	/// Amount credited by GetItem, set through SetValue and 1 by default; the Heart type does not
	/// use it.
	/// </summary>
	private int refValue = 1;
	private Vector3 forceVector;
	private float force = 100.0f;
	private float forceHeight = 3.0f;
	private bool inside;
	private bool alreadyGet = false;
	public GameObject obj;
	public AudioSource audio;
	public AudioClip sound;

	public void SetValue(int set) {
		refValue = set;
	}

	void Start() {
		StartCoroutine("DropForce");
		// In a defence mission the item is collected automatically after 3 seconds unless a magnet
		// catches it first.
		if(GameManager.Instance.defineStage.missionType == (byte)MissionType.Defense) {
			StartCoroutine("AutoGetItem");
		}
	}

	IEnumerator DropForce() {
		// Random spread of -1 to 1 on x and z with a fixed y of 3, scaled by force 100 and applied
		// along the object's own axes, so the upward part is 300.
		forceVector = new Vector3(Random.Range(-1.0f, 1.0f), forceHeight, Random.Range(-1.0f, 1.0f));
		rigidBody.AddRelativeForce(forceVector * force);
		yield return null;
	}

	IEnumerator AutoGetItem() {
		yield return new WaitForSeconds(3.0f);
		alreadyGet = true;
		GetItem();
	}
	
	void Update () {
		if(inside) {
			// A factor of 12 × smoothDeltaTime closes a fixed share of the remaining gap each
			// frame, about 20% at 60 fps, so the item eases in rather than moving at a set speed.
			transform.position = Vector3.Lerp(transform.position, GameManager.Instance.player.transform.position, 12.0f * Time.smoothDeltaTime);
			if(Vector3.Distance(transform.position, GameManager.Instance.player.transform.position) <= 0.25f) {
				if(alreadyGet) {
					return;
				}
				alreadyGet = true;
				GetItem();
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Magnet") {
			if(inside) {
				return;
			}
			// Once caught, gravity and physics are turned off and the collider becomes a trigger,
			// so Update's position changes are not undone by the rigidbody; the timed pickup is
			// cancelled so only the magnet path credits the item.
			inside = true;
			rigidBody.useGravity = false;
			rigidBody.isKinematic = true;
			gameObject.GetComponent<BoxCollider>().isTrigger = true;
			StopCoroutine("AutoGetItem");
		}
	}

	void GetItem() {
		if(itemType == ItemType.Money) {
			GameManager.Instance.playDataRecord.gold += refValue;
			GameManager.Instance.UpdateGetGoldInfo();
		} else if (itemType == ItemType.Bullet) {
			FPSController controller = GameManager.Instance.player.GetComponent<FPSController>();
			if(controller.handType == FPSController.HandType.Melee) {
				controller.Weapons[0].bulletLeft += refValue;
				// Clamp at bulletPerWeapon: with a cap of 30, 25 in reserve plus 10 becomes 30.
				if(controller.Weapons[0].bulletPerWeapon < controller.Weapons[0].bulletLeft) {
					controller.Weapons[0].bulletLeft = controller.Weapons[0].bulletPerWeapon;
				}
			} else {
				controller.currentWeapon.bulletLeft += refValue;
				if(controller.currentWeapon.bulletPerWeapon < controller.currentWeapon.bulletLeft) {
					controller.currentWeapon.bulletLeft = controller.currentWeapon.bulletPerWeapon;
				}
			}
			GameManager.Instance.UpdateBulletInfo();
		} else if (itemType == ItemType.Heart) {
			OnHealth health = GameManager.Instance.player.GetComponent<OnHealth>();
			// Heals a quarter of the combined pool: with 100 health and 50 shield, 37.5.
			float refHp = health.maxHealth + health.maxShield;
			health.Healing(refHp * 0.25f);
			GameManager.Instance.UpdateHealthInfo();
		} else if (itemType == ItemType.Gem) {
			// Gem and scroll totals are obscured ints, so refValue is cast before it is added.
			GameManager.Instance.playDataRecord.gem += (ObscuredInt)refValue;
		} else if (itemType == ItemType.UpgradeScroll) {
			GameManager.Instance.playDataRecord.upgradeScroll += (ObscuredInt)refValue;
		}
		StartCoroutine("DestroyObject");
	}

	IEnumerator DestroyObject() {
		obj.SetActive(false);
		audio.PlayOneShot(sound, DataManager.Instance.gameOption.volumeSFX);
		// Waiting the clip's length lets the one-shot finish before the object, and its
		// AudioSource, is destroyed.
		yield return new WaitForSeconds(sound.length);
		Destroy(gameObject);
	}
}
