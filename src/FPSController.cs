using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's hands and controls, on the Player object. The hands are the mounted primary,
/// secondary and melee weapons and the two consumables; SetHandType puts the held one away and
/// takes the new one. Update runs only on the owner's client (MultiPlayPlayer enables it there): it
/// reads the pads and the FPS buttons to look, walk, jump, reload and fire.
/// </summary>
public class FPSController : Photon.MonoBehaviour
{
	public enum HandType { Primary, Secondary, Melee, Bomb, Medical }

	public Weapon currentWeapon;
	public Weapon[] Weapons = new Weapon[0];
	public FPSMotor FPSControl;
	public FPSMountedSlots FPSMounted = new FPSMountedSlots();
	public FPSTouchControl FPSTouch = new FPSTouchControl();
	public HandType handType;
	public HandType lastHandType;
	public Transform PlayerCam;
	public Transform kickGO2;
	public Transform WeaponRoot;
	public Material playerSkin;
	public SkinnedMeshRenderer skinMeshRenderer;
	public bool reload;
	public float triggerTime;
	public float InputX;
	public float InputY;
	public float Sensitivity;
	public float SensitivityNormal;
	public float SensitivitySniper;

	// The held items in HandType order: primary, secondary, melee, bomb, medical.
	private GameObject[] hands;
	private AnimController animController;
	private float pitch;
	private bool moving;

	void Awake()
	{
		animController = GetComponent<AnimController>();
	}

	/// <summary>
	/// Runs once the mounted items are in the slots: Weapons lists the mounted weapons in slot
	/// order (so Weapons[0] is the first gun), the first gun is taken, and the owner's swap buttons
	/// show it and the melee weapon.
	/// </summary>
	public void InitPlayerState()
	{
		hands = new GameObject[] { FPSMounted.primary, FPSMounted.secondary, FPSMounted.melee, FPSMounted.consume[0], FPSMounted.consume[1] };
		List<Weapon> weapons = new List<Weapon>();
		for (int i = 0; i <= (int)HandType.Melee; i++)
		{
			if (hands[i] != null) weapons.Add(hands[i].GetComponent<Weapon>());
		}
		Weapons = weapons.ToArray();

		SetHandType(FPSMounted.primary != null ? HandType.Primary : HandType.Secondary);

		if (photonView.isMine)
		{
			UserMountInfo mountInfo = Singleton<DataManager>.Instance.gameData.userMountInfo;
			Singleton<GameManager>.Instance.UpdateSwapGunInfo(handType == HandType.Primary ? mountInfo.primary : mountInfo.secondary);
			Singleton<GameManager>.Instance.UpdateSwapMeleeInfo(mountInfo.melee);
		}
	}

	/// <summary>
	/// Puts the held item away and takes the new one. Leaving a weapon for a weapon remembers it in lastHandType;
	/// a consumable is used as soon as it is taken and hands back through SetHandType(Consume).
	/// </summary>
	public void SetHandType(HandType type)
	{
		StopCoroutine("ReloadWeapon");
		reload = false;

		if (handType <= HandType.Melee)
		{
			if (currentWeapon != null) currentWeapon.UnHold();
			if (type <= HandType.Melee) lastHandType = handType;
		}
		else
		{
			hands[(int)handType].GetComponent<Consume>().UnHold();
		}

		handType = type;
		if (type <= HandType.Melee)
		{
			currentWeapon = hands[(int)type].GetComponent<Weapon>();
			currentWeapon.Hold();
		}
		else
		{
			Consume consume = hands[(int)type].GetComponent<Consume>();
			consume.Hold();
			consume.Use();
		}
	}

	/// <summary>
	/// A consumable is done: back to the weapon held before it (currentWeapon stays that weapon).
	/// </summary>
	public void SetHandType(Consume consume)
	{
		SetHandType((HandType)System.Array.IndexOf(hands, currentWeapon.gameObject));
	}

	/// <summary>
	/// The recoil of a shot: the view jumps up by KickUpside degrees and sideways by up to
	/// KickSideways.
	/// </summary>
	public void KickBack()
	{
		Turn(Random.Range(-currentWeapon.KickSideways, currentWeapon.KickSideways), currentWeapon.KickUpside);
	}

	void Turn(float yaw, float up)
	{
		transform.Rotate(0f, yaw, 0f);
		pitch = Mathf.Clamp(pitch - up, -80f, 80f);
		WeaponRoot.localEulerAngles = new Vector3(pitch, 0f, 0f);
	}

	void Update()
	{
		// Look: a full pad turns Sensitivity times lookSpeed degrees a second.
		Vector2 look = FPSControl.LookPad;
		InputX = look.x * Sensitivity;
		InputY = look.y * Sensitivity;
		Turn(InputX * FPSControl.lookSpeed * Time.deltaTime, InputY * FPSControl.yDirection * FPSControl.lookSpeed * Time.deltaTime);

		// Walk and jump, but not while a popup (pause, result, sniper scope) is up.
		bool onPopup = Singleton<GameManager>.Instance.onPopup;
		Vector2 move = onPopup ? Vector2.zero : FPSControl.MovePad;
		FPSControl.Move(move);
		bool walk = move.x != 0 || move.y != 0;
		if (walk) animController.animState = AnimState.Run;
		else if (moving) animController.animState = AnimState.Idle;
		moving = walk;

		if (FPSTouch.WindowJumpBtnPressed)
		{
			FPSTouch.WindowJumpBtnPressed = false;
			if (!onPopup && FPSControl.grounded)
			{
				FPSControl.Jump();
				Singleton<GameManager>.Instance.playDataRecord.actionJumpCnt++;
			}
		}
		if (FPSControl.Fall()) animController.animState = AnimState.JumpDown;

		if (FPSTouch.WindowReloadBtnPressed)
		{
			FPSTouch.WindowReloadBtnPressed = false;
			Reload();
		}

		if (handType <= HandType.Melee) UpdateFire();
	}

	/// <summary>
	/// Fires while the fire button is held (or, with the auto-fire option, while a target is in the
	/// crosshair), once every fireRate seconds and only when the weapon canFire. A gun with an empty
	/// magazine reloads instead. A press that meets a reload is spent, so a sniper rifle does not
	/// fire by itself once it zooms again.
	/// Spread: triggerTime is the gun's inaccuracy over maxInaccuracyHIP. Each shot adds
	/// inaccuracyIncreaseOverTime, up to maxInaccuracyHIP; while the trigger is up it falls by
	/// inaccuracyDecreaseOverTime a frame (at 60 frames a second) down to baseInaccuracyHIP.
	/// </summary>
	void UpdateFire()
	{
		Weapon weapon = currentWeapon;
		bool gun = handType != HandType.Melee;
		bool fire = FPSTouch.WindowFireBtnPressed || AutoFire(weapon);

		if (gun)
		{
			if (!fire) triggerTime -= weapon.inaccuracyDecreaseOverTime / weapon.maxInaccuracyHIP * Time.deltaTime * 60f;
			triggerTime = Mathf.Clamp(triggerTime, weapon.baseInaccuracyHIP / weapon.maxInaccuracyHIP, 1f);
		}

		if (!fire) return;
		if (reload || (gun && weapon.bulletInMagazine <= 0))
		{
			FPSTouch.WindowFireBtnPressed = false;
			Reload();
			return;
		}
		if (!weapon.canFire || Time.time < weapon.nextFireTime) return;

		weapon.nextFireTime = Time.time + weapon.fireRate;
		if (gun)
		{
			weapon.Shoot();
			triggerTime = Mathf.Min(1f, triggerTime + weapon.inaccuracyIncreaseOverTime / weapon.maxInaccuracyHIP);
		}
		else
		{
			weapon.Attack();
		}
	}

	bool AutoFire(Weapon weapon)
	{
		if (!Singleton<DataManager>.Instance.gameOption.autoFire || !weapon.canAutoFire) return false;

		RaycastHit hit;
		Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(FPSControl.HalfScreen.x, FPSControl.HalfScreen.y, 1f)), out hit, weapon.distance, weapon.hitLayerMask);
		return hit.transform != null && (hit.collider.tag == "Body" || hit.collider.tag == "Head");
	}

	/// <summary>
	/// Refills the held gun's magazine from bulletLeft when its "Reload" clip has played; reload is
	/// set meanwhile. Nothing happens for a full magazine, no bullets left or a reload under way.
	/// </summary>
	void Reload()
	{
		Weapon weapon = currentWeapon;
		if (reload || handType != HandType.Primary && handType != HandType.Secondary || weapon.bulletInMagazine >= weapon.bulletPerClip || weapon.bulletLeft <= 0) return;
		StartCoroutine("ReloadWeapon");
	}

	IEnumerator ReloadWeapon()
	{
		Weapon weapon = currentWeapon;
		reload = true;
		weapon.Reload();
		yield return new WaitForSeconds(weapon.anim.GetClip("Reload").length);

		int take = weapon.bulletPerClip - weapon.bulletInMagazine;
		if (take > weapon.bulletLeft) take = weapon.bulletLeft;
		weapon.bulletInMagazine = weapon.bulletInMagazine + take;
		weapon.bulletLeft = weapon.bulletLeft - take;
		reload = false;
		Singleton<GameManager>.Instance.UpdateBulletInfo();
	}
}

/// <summary>
/// Where MultiPlayPlayer puts the mounted items: the slots on the body, and the held items it made.
/// </summary>
[System.Serializable]
public class FPSMountedSlots
{
	public Transform slotHand;
	public Transform slotHead;
	public Transform slotFace;
	public Transform slotBack;
	public Transform[] slotFoot = new Transform[2];
	public GameObject primary;
	public GameObject secondary;
	public GameObject melee;
	public GameObject[] consume = new GameObject[2];
}

/// <summary>
/// The FPS buttons' state: fire is held while pressed; FPSController spends a jump or reload press
/// when it acts on it.
/// </summary>
[System.Serializable]
public class FPSTouchControl
{
	public bool WindowFireBtnPressed;
	public bool WindowJumpBtnPressed;
	public bool WindowReloadBtnPressed;
}
