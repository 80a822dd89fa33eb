/*
 * Carries out ray-based shooting for a Photon-networked gun. The owning client's Shoot spreads the
 * aim randomly around the screen centre and decrements the magazine. It sends TakeDamage only to
 * the owner of a hit player who is on another team or on no team. It then broadcasts EffectFX to
 * every client, where ShootFX plays the base shot, kickback and a rotated muzzle flash, and an
 * impact effect is chosen by collider tag. The PhotonView cached in Awake is used later by Hold
 * and Shoot, so Awake has to come first.
 */
using System;
using System.Collections;
using UnityEngine;

public class MZi : Weapon
{
    /// <summary>
    /// Only the name of each prefab is used, to get an instance, so each needs an inspector
    /// assignment.
    /// </summary>
    public GameObject sparkleBlood;

    public GameObject sparkleBullet;

    public GameObject sparkleShield;

    /// <summary>
    /// Adds 23 degrees of muzzle roll per shot. For example, after four shots the angle is 92.
    /// </summary>
    private float muzzleRotate;

    private PhotonView photonView;

    private void Awake()
    {
        this.photonView = this.gameObject.GetPhotonView();
        // Puts Shoot on layer 1 so it overrides clips on the base layer.
        this.anim["Shoot"].layer = 1;
        // The flash stays hidden until the Muzzle coroutine enables it.
        this.muzzle.enabled = false;
        this.Initialize();
    }

    private void Initialize()
    {
        this.bulletInMagazine = this.bulletPerClip;
    }

    public override void Hold()
    {
        base.Hold();
        // Non-owning clients stop after base.Hold, so only the local player's controls change.
        if (!this.photonView.isMine)
        {
            return;
        }
        Singleton<GameManager>.Instance.UpdateUserControl(FireType.Normal, UltimateType.None);
    }

    public override void Reload()
    {
        base.Reload();
    }

    public override void Shoot()
    {
        // Worked case: maxInaccuracyHIP 8 and scale.x 1 give ±8 × triggerTime per axis. With a
        // triggerTime of 0.5 that is ±4.
        float spread = this.maxInaccuracyHIP * this.controller.FPSControl.scale.x;
        RaycastHit raycastHit;
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(this.controller.FPSControl.HalfScreen.x + UnityEngine.Random.Range(-spread, spread) * this.controller.triggerTime, this.controller.FPSControl.HalfScreen.y + UnityEngine.Random.Range(-spread, spread) * this.controller.triggerTime, 1f)), out raycastHit, this.distance, this.hitLayerMask);
        // One round is taken on every call, whether or not the ray hits.
        this.bulletInMagazine = (int)this.bulletInMagazine - 1;
        Singleton<GameManager>.Instance.UpdateBulletInfo();
        Singleton<GameManager>.Instance.playDataRecord.useBullet++;
        // The base damage stays within 1% below weaponPower. For example, 50 gives 49.5 to 50.
        float damage = UnityEngine.Random.Range(this.weaponPower * 0.99f, this.weaponPower);
        if (raycastHit.transform != null)
        {
            // Only Body and Head colliders deal damage. Every tag still reaches the EffectFX
            // broadcast.
            if (raycastHit.collider.tag == "Body")
            {
                PunTeams.Team targetTeam = raycastHit.transform.root.gameObject.GetPhotonView().owner.GetTeam();
                PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
                // Passes when the teams differ or when the target has no team.
                if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
                {
                    PhotonView targetView = raycastHit.transform.root.gameObject.GetPhotonView();
                    // The RPC goes to the target's owner alone. The shooter keeps only its local
                    // damageGiven tally.
                    targetView.RPC("TakeDamage", targetView.owner, damage, false, PhotonNetwork.player.ID, this.objName);
                    Singleton<GameManager>.Instance.playDataRecord.damageGiven += damage;
                }
            }
            else if (raycastHit.collider.tag == "Head")
            {
                PunTeams.Team targetTeam = raycastHit.transform.root.gameObject.GetPhotonView().owner.GetTeam();
                PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
                if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
                {
                    PhotonView targetView = raycastHit.transform.root.gameObject.GetPhotonView();
                    // A head hit doubles the rolled damage, e.g. 49.5 becomes 99, and the flag is
                    // set to true.
                    targetView.RPC("TakeDamage", targetView.owner, damage * 2f, true, PhotonNetwork.player.ID, this.objName);
                    Singleton<GameManager>.Instance.playDataRecord.damageGiven += damage * 2f;
                }
            }
            // The broadcast includes the sender, so the shooter's flash, recoil and base.Shoot all
            // run through EffectFX.
            this.photonView.RPC("EffectFX", PhotonTargets.All, new object[] { raycastHit.collider.tag, raycastHit.point, raycastHit.normal });
        }
        else
        {
            this.photonView.RPC("EffectFX", PhotonTargets.All, new object[] { string.Empty, Vector3.zero, Vector3.zero });
        }
    }

    private void ShootFX()
    {
        base.Shoot();
        this.controller.KickBack();
        this.muzzleRotate += 23f;
        this.muzzle.gameObject.transform.localRotation = Quaternion.AngleAxis(this.muzzleRotate, Vector3.forward);
        if (this.gameObject.activeSelf && this.muzzle)
        {
            base.StartCoroutine("Muzzle");
        }
    }

    [PunRPC]
    private void EffectFX(string tag, Vector3 hitPoint, Vector3 hitNormal)
    {
        // Firing effects come first and do not depend on whether anything was hit.
        this.ShootFX();
        Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hitNormal);
        // Blood appears only with showBlood on. Untagged and Shield hits get sparks, and other
        // tags or a miss get nothing.
        if (!(tag == "Body") && !(tag == "Head"))
        {
            if (tag == "Untagged")
            {
                GameObject bulletEffect = RSC.Instance(this.sparkleBullet.name);
                bulletEffect.transform.position = hitPoint;
                bulletEffect.transform.rotation = rot;
            }
            else if (tag == "Shield")
            {
                GameObject shieldEffect = RSC.Instance(this.sparkleShield.name);
                shieldEffect.transform.position = hitPoint;
                shieldEffect.transform.rotation = rot;
            }
        }
        else if (Singleton<DataManager>.Instance.gameOption.showBlood)
        {
            GameObject bloodEffect = RSC.Instance(this.sparkleBlood.name);
            bloodEffect.transform.position = hitPoint;
            bloodEffect.transform.rotation = rot;
        }
    }

    private IEnumerator Muzzle()
    {
        this.muzzle.enabled = true;
        // Keeps the flash on for at least 0.01 seconds.
        yield return new WaitForSeconds(0.01f);
        this.muzzle.enabled = false;
    }

    public override void UnHold()
    {
        // Stopping by name works because Muzzle was started by name.
        base.StopCoroutine("Muzzle");
        base.UnHold();
    }
}
