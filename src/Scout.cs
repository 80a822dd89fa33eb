/*
 * Bolt-style rifle that must be scoped before each shot. Ultimate opens the scope while rounds
 * remain, and Shoot casts a spread ray, uses a round, sends TakeDamage to the owner of a hit
 * opponent or teamless player and broadcasts EffectFX. After each shot the scope closes and
 * canZoom is false until SniperModeCoroutine finds rounds left after fireRate plus 0.1 seconds, or
 * until Reload or UnHold sets it. Each client that receives EffectFX runs ShootFX for flash and
 * recoil, then spawns a blood, bullet or shield effect at the hit point.
 */
using UnityEngine;
using System.Collections;

public class Scout : Weapon
{
    public enum AimMode
    {
        Normal = 0,
        Zoom
    }

    /// <summary>
    /// Records whether the scope is open; set in SniperMode and checked in UnHold.
    /// </summary>
    public AimMode aimMode;

    public GameObject sparkleBlood;
    public GameObject sparkleBullet;
    public GameObject sparkleShield;

    private Camera playCamera;

    #region Take & Drop

    private float muzzleRotate;

    #endregion

    #region Sniper Parameter

    /// <summary>
    /// Cached once in Awake for RPCs and ownership checks.
    /// </summary>
    private PhotonView photonView;

    /// <summary>
    /// Gate for Ultimate: false from the end of a shot until zoom is allowed again.
    /// </summary>
    public bool canZoom = true;

    #endregion

    #region Scout Core Method

    private void Awake()
    {
        photonView = this.gameObject.GetPhotonView();
        // Layer 1 lets the shoot clip play above base-layer clips.
        this.anim["Shoot"].layer = 1;
        muzzle.enabled = false;
        Initialize();
    }

    private void Initialize()
    {
        bulletInMagazine = bulletPerClip;
    }

    public override void Hold()
    {
        base.Hold();
        if (!photonView.isMine) return;
        // Only the owner switches the controls to the sniper layout.
        GameManager.Instance.UpdateUserControl(FireType.Sniper, UltimateType.None);
    }

    public override void UnHold()
    {
        // Stops the by-name flash coroutine so it cannot keep running after the weapon is put
        // away.
        this.StopCoroutine("Muzzle");
        if (photonView.isMine)
        {
            if (aimMode == AimMode.Zoom)
            {
                SniperMode(false);
                canZoom = true;
            }
            else if(!canZoom)
                canZoom = true;
        }        
        base.UnHold();
    }

    #endregion

    #region Scout Override Method

    public override void Ultimate()
    {
        // On an empty magazine the flag is raised and the method returns before zooming.
        if (bulletInMagazine <= 0) {
            controller.FPSTouch.WindowFireBtnPressed = true;
            return;
        }       
        if (canZoom)
            SniperMode(true);
    }

    private void SniperMode(bool zoom)
    {
        if (zoom)
        {
            aimMode = AimMode.Zoom;
            GameManager.Instance.onPopup = true;
            if (!GameManager.Instance.panelUserCrossHair.panel.activeSelf)
                GameManager.Instance.panelUserCrossHair.panel.SetActive(true);
            // First zoom fetches the camera from PlayerCam; later calls reuse it.
            if (!playCamera) playCamera = controller.PlayerCam.GetComponent<Camera>();
            GameManager.Instance.panelUserCrossHair.scope.SetActive(true);
            controller.Sensitivity = controller.SensitivitySniper;
            // A 10 degree view gives the zoom; 70 degrees is restored on leaving.
            playCamera.fieldOfView = 10f;
            controller.kickGO2.gameObject.SetActive(false);
            // Firing is allowed only while scoped.
            canFire = true;
        }
        else
        {
            aimMode = AimMode.Normal;
            GameManager.Instance.onPopup = false;
            GameManager.Instance.panelUserCrossHair.scope.SetActive(false);
            controller.Sensitivity = controller.SensitivityNormal;
            playCamera.fieldOfView = 70f;
            controller.kickGO2.gameObject.SetActive(true);
            // Leaving the scope also clears the fire-button flag set on an empty magazine.
            GameManager.Instance.controller.FPSTouch.WindowFireBtnPressed = false;
            canFire = false;
        }
    }

    private IEnumerator SniperModeCoroutine()
    {
        // Example: fireRate 1.0 means zoom returns 1.1 seconds after the shot, but only if
        // bulletInMagazine is above 0.
        yield return new WaitForSeconds(this.fireRate + 0.1f);
        if (0 < bulletInMagazine)
            canZoom = true;
    }

    public override void Shoot()
    {
        // inaccuracy is the pixel range; each axis adds a random offset in plus or minus that
        // range, times triggerTime, to the screen centre.
        float inaccuracy = maxInaccuracyHIP * controller.FPSControl.scale.x;
        RaycastHit hit;
        Ray wandRay = Camera.main.ScreenPointToRay(new Vector3(controller.FPSControl.HalfScreen.x + Random.Range(-inaccuracy, inaccuracy) * controller.triggerTime, controller.FPSControl.HalfScreen.y + Random.Range(-inaccuracy, inaccuracy) * controller.triggerTime, 1f));
        Physics.Raycast(wandRay, out hit, distance, hitLayerMask);

        // The count is lowered and the HUD updated before the hit is resolved.
        bulletInMagazine -= 1;
        GameManager.Instance.UpdateBulletInfo();
        GameManager.Instance.playDataRecord.useBullet++;

        // For weaponPower 120 a body hit deals 118.8 to 120.
        float recalWeaponPower = Random.Range(weaponPower * 0.99f, weaponPower);
        if (hit.transform != null)
        {
            if (hit.collider.tag == "Body")
            {
                // 처리부분 
                if(hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() != PhotonNetwork.player.GetTeam() || hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() == PunTeams.Team.none)
                {
                    var pv = hit.transform.root.gameObject.GetPhotonView();
                    pv.RPC("TakeDamage", pv.owner, recalWeaponPower, false, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += recalWeaponPower;
                }
            }
            else if (hit.collider.tag == "Head")
            {
                // 처리부분 
                if (hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() != PhotonNetwork.player.GetTeam() || hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() == PunTeams.Team.none)
                {
                    var pv = hit.transform.root.gameObject.GetPhotonView();
                    // Doubled damage with the headshot flag true goes to the target's owner.
                    pv.RPC("TakeDamage", pv.owner, recalWeaponPower * 2f, true, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += recalWeaponPower * 2f;
                }
            }
            photonView.RPC("EffectFX", PhotonTargets.All, hit.collider.tag, hit.point, hit.normal);
        }
        else photonView.RPC("EffectFX", PhotonTargets.All, string.Empty, Vector3.zero, Vector3.zero);
        // Closing the scope and clearing canZoom after every shot forces one round per zoom.
        SniperMode(false);
        canZoom = false;
        this.StartCoroutine("SniperModeCoroutine");
    }

    private void ShootFX()
    {
        base.Shoot();
        controller.KickBack();
        // Each shot turns the flash 23 degrees further: 23, 46, 69 and so on.
        muzzleRotate = muzzleRotate + 23;
        muzzle.gameObject.transform.localRotation = Quaternion.AngleAxis(muzzleRotate, Vector3.forward);
        if (this.gameObject.activeSelf && muzzle) this.StartCoroutine("Muzzle");
    }

    [PunRPC]
    private void EffectFX(string tag, Vector3 hitPoint, Vector3 hitNormal)
    {
        // Running ShootFX in the RPC gives every client the flash and kick.
        ShootFX();
        var rot = Quaternion.FromToRotation(Vector3.forward, hitNormal);
        if (tag == "Body" || tag == "Head")
        {
            if (DataManager.Instance.gameOption.showBlood)
            {
                GameObject sparkleFX = RSC.Instance(sparkleBlood.name);
                sparkleFX.transform.position = hitPoint;
                sparkleFX.transform.rotation = rot;
            }
        }
        else if (tag == "Untagged")
        {
            GameObject sparkleFX = RSC.Instance(sparkleBullet.name);
            sparkleFX.transform.position = hitPoint;
            sparkleFX.transform.rotation = rot;
        }
        else if (tag == "Shield")
        {
            GameObject sparkleFX = RSC.Instance(sparkleShield.name);
            sparkleFX.transform.position = hitPoint;
            sparkleFX.transform.rotation = rot;
        }
    }

    private IEnumerator Muzzle()
    {
        muzzle.enabled = true;
        // The flash is on for about 0.01 seconds.
        yield return new WaitForSeconds(0.01f);
        muzzle.enabled = false;
    }

    public override void Reload()
    {
        base.Reload();
        // A reload makes zoom available right away.
        canZoom = true;
    }

    #endregion
}
