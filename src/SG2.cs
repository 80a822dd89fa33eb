/*
 * Networked shotgun. Each Shoot spends one bullet and sends one ShootFX RPC for recoil and muzzle
 * flash, then casts count pellet rays from the screen centre, each with fresh random spread. A
 * single damage roll is split evenly across the pellets. Each pellet that hits the Body or Head of
 * an opposing or teamless player sends its share to that player's owner. Every hitting pellet also
 * broadcasts EffectFX, which only spawns the impact effect.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SG2 : Weapon
{
	/// <summary>
	/// Pellets per shot, and the divisor of the damage roll.
	/// </summary>
	public int					count			= 8;
	
	public GameObject			sparkleBlood;
	public GameObject			sparkleBullet;
	public GameObject			sparkleShield;
	
	private float				muzzleRotate	= 0;

	private PhotonView			photonView;
	
	void Awake () 
	{
		photonView = gameObject.GetPhotonView();
		
		anim["Shoot"].layer 	= 1;
		
		muzzle.enabled = false;

		Initialize();
	}
	
	void Initialize()
	{
		bulletInMagazine 		= bulletPerClip;
	}
	
	public override void Hold ()
	{
		base.Hold();
		
		if (!photonView.isMine)
			return;
		
		Singleton<GameManager>.Instance.UpdateUserControl(FireType.Normal, UltimateType.None);
	}
	
	public override void UnHold ()
	{
		StopCoroutine("Muzzle");

		base.UnHold();
	}

	public override void Shoot ()
    {
		// One ShootFX RPC per trigger pull, so recoil and flash play once however many pellets
		// hit.
		photonView.RPC("ShootFX", PhotonTargets.All);
		
		// Spread is computed once, but each pellet still draws its own random offsets.
		float accuracy = maxInaccuracyHIP * controller.FPSControl.scale.x;

		// The whole shot costs one bullet.
		bulletInMagazine--;
		Singleton<GameManager>.Instance.UpdateBulletInfo();
		
		Singleton<GameManager>.Instance.playDataRecord.useBullet++;
		
		RaycastHit hit;
		
		float damage = Random.Range(weaponPower * 0.99f, weaponPower);
		// E.g. weaponPower 80 rolls 79.2 to 80, giving about 10 per pellet at count 8, or 20 for a
		// head pellet. With count 0 the quotient is infinite, but no pellet is cast.
		float damageEach = damage / count;
        		
		for (int i = 0 ; i < count ; i++)
		{
			var ray = Camera.main.ScreenPointToRay(new Vector3(controller.FPSControl.HalfScreen.x + Random.Range(-accuracy, accuracy) * controller.triggerTime, 
			                                                   controller.FPSControl.HalfScreen.y + Random.Range(-accuracy, accuracy) * controller.triggerTime, 1f));
			bool isHit = Physics.Raycast(ray, out hit, distance, (int)hitLayerMask);
			
			// Missed pellets send neither damage nor an effect.
			if (!isHit)
				continue;
			
			if (hit.transform != null)
			{	
				if (hit.collider.tag == "Body")
				{
					PunTeams.Team targetTeam = hit.transform.root.gameObject.GetPhotonView().owner.GetTeam();
					PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
					
					// Each pellet is judged alone, so several can hit the same target and send
					// separate TakeDamage RPCs.
					if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
					{
						PhotonView pv = hit.transform.root.gameObject.GetPhotonView();
						
						pv.RPC("TakeDamage", pv.owner, damageEach, false, PhotonNetwork.player.ID, objName);
						Singleton<GameManager>.Instance.playDataRecord.damageGiven += damageEach;
					}
				}
				else if (hit.collider.tag == "Head")
				{
					PunTeams.Team targetTeam = hit.transform.root.gameObject.GetPhotonView().owner.GetTeam();
					PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
					
					if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
					{
						PhotonView pv = hit.transform.root.gameObject.GetPhotonView();
						
						pv.RPC("TakeDamage", pv.owner, damageEach * 2, true, PhotonNetwork.player.ID, objName);
						Singleton<GameManager>.Instance.playDataRecord.damageGiven += damageEach * 2;
					}
				}
				photonView.RPC("EffectFX", PhotonTargets.All, hit.collider.tag, hit.point, hit.normal);
			}
			else
			{
				photonView.RPC("EffectFX", PhotonTargets.All, string.Empty, Vector3.zero, Vector3.zero);
			}
		}
	}
	
	[PunRPC]
	void ShootFX ()
	{		
		base.Shoot();
		
		controller.KickBack();
		
		muzzleRotate += 23;
		
		muzzle.gameObject.transform.localRotation = Quaternion.AngleAxis(muzzleRotate, Vector3.forward);
		
		if (this.gameObject.activeSelf && muzzle) 
		{
			StartCoroutine("Muzzle");
		}
	}
	
	/// <summary>
	/// Spawns only the impact; recoil and flash come from the separate ShootFX RPC, so many pellet
	/// hits don't repeat them.
	/// </summary>
	[PunRPC]
	void EffectFX (string tag, Vector3 hitPoint, Vector3 hitNormal)
	{
		Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hitNormal);
		
		if (tag == "Body" || tag == "Head")
		{
			if (Singleton<DataManager>.Instance.gameOption.showBlood)
			{
				GameObject sparkle 	= RSC.Instance(sparkleBlood.name);
				sparkle.transform.position = hitPoint;
				sparkle.transform.rotation = rot;
			}
		}
		else if (tag == "Untagged")
		{
			GameObject sparkle 		= RSC.Instance(sparkleBullet.name);
			sparkle.transform.position 	= hitPoint;
			sparkle.transform.rotation 	= rot;
		}
		else if (tag == "Shield")
		{
			GameObject sparkle 		= RSC.Instance(sparkleShield.name);
			sparkle.transform.position 	= hitPoint;
			sparkle.transform.rotation 	= rot;
		}
	}
	
	/// <summary>
	/// Shows the flash for 0.01 s; UnHold stops it by name.
	/// </summary>
	IEnumerator Muzzle ()
	{
		muzzle.enabled = true;
		
		yield return new WaitForSeconds(0.01f);
		
		muzzle.enabled = false;
	}

	public override void Reload ()
	{
        base.Reload();
	}
}
