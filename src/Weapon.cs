/*
 * Base weapon holding firing, ammo, recoil and inaccuracy settings. It plays the hold, attack,
 * shoot and reload animations with sound effects at the option volume. Subclasses get the owning
 * FPSController through SetController.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animation))]
public class Weapon : MonoBehaviour 
{
	public string objName;
	
	public float weaponPower;
	public float fireRate;
	public float distance;
	/// <summary>
	/// Ammo counts use ObscuredInt from the anti-cheat library, so they are stored in an obscured
	/// form.
	/// </summary>
	public ObscuredInt bulletPerClip;
	public ObscuredInt bulletPerWeapon;
	public ObscuredInt bulletLeft;
	/// <summary>
	/// Runtime-only state, so these fields are not saved with the prefab.
	/// </summary>
	[System.NonSerialized]
	public ObscuredInt bulletInMagazine;
	[System.NonSerialized]
	public float nextFireTime;
	public LayerMask hitLayerMask;
	
	public Animation anim;
	public Renderer muzzle;
	
	public AudioClip shootSound;
	public AudioClip reloadSound;
	public AudioSource audio;
	
	/// <summary>
	/// Protected so subclasses can reach the controller once SetController has run.
	/// </summary>
	protected FPSController controller;

	public bool showCrosshair = true;
	public bool canAutoFire = true;
	[System.NonSerialized]
	public bool canFire = true;
	
	public float KickUpside = 0.5f;
	public float KickSideways = 0.5f;
	
	public float baseInaccuracyHIP = 1.0f;
	public float maxInaccuracyHIP = 5.0f;
	public float inaccuracyIncreaseOverTime = 0.6f;
	public float inaccuracyDecreaseOverTime = 0.2f;
	
	public void SetController(FPSController controller) 
	{
		this.controller = controller;
	}
	
	public virtual void Hold()
	{
		gameObject.SetActive(true);

		anim.Play("Hold");
	}
	
	public virtual void UnHold()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Attack()
	{
		anim.Play("Attack");

		// Sound is skipped when the audio source is inactive or disabled.
		if(audio.isActiveAndEnabled) audio.PlayOneShot(shootSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}
	
	public virtual void Shoot()
	{
		anim.Play("Shoot");
		
		if(audio.isActiveAndEnabled) audio.PlayOneShot(shootSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}

	public virtual void Reload()
	{
		// Stopping first cuts any running clip so the reload plays from its start.
		anim.Stop();
		anim.Play("Reload");
		
		if(audio.isActiveAndEnabled) audio.PlayOneShot(reloadSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}

	public virtual void Ultimate()
	{
		// The base version only logs; subclasses override it for weapon-specific behaviour.
		Debug.Log("Ultimate");
	}
}
