/*
 * Melee weapon whose Attack plays the swing on every client through AttackFX, then runs
 * AttackCoroutine on this client alone. After delaySync seconds the coroutine casts a ray from the
 * screen centre, sends TakeDamage to an opposing or teamless player's owner and records the damage
 * given. The coroutine then broadcasts EffectFX with the collider tag, point and normal, and each
 * client places a blood, smash or shield effect from those values. All RPCs go through the
 * PhotonView cached in Awake.
 */
using UnityEngine;
using System.Collections;

public class Bat : Weapon
{
    /// <summary>
    /// Delay in seconds from the start of the swing to the hit test.
    /// </summary>
    public float delaySync;

    public GameObject sparkleBlood;
    public GameObject sparkleSmash;
    public GameObject sparkleShield;

    /// <summary>
    /// Set in Awake; both RPCs and the ownership check in Hold depend on it.
    /// </summary>
    private PhotonView photonView;

    #region Bat Core Method

    private void Awake()
    {
        photonView = this.gameObject.GetPhotonView();
        // Putting the clip on layer 1 lets it override clips on the base layer while it plays.
        this.anim["Attack"].layer = 1;
    }

    public override void Hold()
    {
        base.Hold();
        // Only the owning client changes the on-screen controls.
        if (!photonView.isMine) return;
        GameManager.Instance.UpdateUserControl(FireType.Normal, UltimateType.None);
    }

    public override void UnHold()
    {
        base.UnHold();
    }

    #endregion

    #region Bat Override Method
    public override void Attack()
    {
        photonView.RPC("AttackFX", PhotonTargets.All);
        // The coroutine is started by name, which allows StopCoroutine by the same name.
        this.StartCoroutine("AttackCoroutine");
    }

    private IEnumerator AttackCoroutine()
    {
        yield return new WaitForSeconds(delaySync);
        // FPS 모드에서 플레이어의 위치 
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(controller.FPSControl.HalfScreen.x, controller.FPSControl.HalfScreen.y, 1f));

        // 광선 변수 
        RaycastHit hit;

        // 광선을 사용해서 타격했는지 확인 
        Physics.Raycast(ray, out hit, distance, hitLayerMask);

        // Worked range: weaponPower 80 gives 79.2 to 80, and a head hit sends 158.4 to 160.
        float damage = Random.Range(weaponPower * 0.99f, weaponPower);

        if (hit.transform != null)
        {
            // 광선에 몸이 맞았다면? 
            if (hit.collider.tag == "Body")
            {
                // 처리부분 
                if (hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() != PhotonNetwork.player.GetTeam() || hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() == PunTeams.Team.none)
                {
                    var pv = hit.transform.root.gameObject.GetPhotonView();
                    pv.RPC("TakeDamage", pv.owner, damage, false, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += damage;
                }
            }
            // 광선에 머리가 맞았다면? 
            else if (hit.collider.tag == "Head")
            {
                // 처리부분 
                if (hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() != PhotonNetwork.player.GetTeam() || hit.transform.root.gameObject.GetPhotonView().owner.GetTeam() == PunTeams.Team.none)
                {
                    var pv = hit.transform.root.gameObject.GetPhotonView();
                    // The second argument true marks the hit as a headshot for the receiver.
                    pv.RPC("TakeDamage", pv.owner, damage * 2f, true, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += damage * 2f;
                }
            }
            photonView.RPC("EffectFX", PhotonTargets.All, hit.collider.tag, hit.point, hit.normal);
        }
        else photonView.RPC("EffectFX", PhotonTargets.All, string.Empty, Vector3.zero, Vector3.zero);
    }

    [PunRPC]
    private void AttackFX()
    {
        base.Attack(); 
    }

    [PunRPC]
    private void EffectFX(string tag, Vector3 hitPoint, Vector3 hitNormal)
    {       
        // 충돌 지점에 표면 노멀 방향으로의 회전값을 구함 
        var rot = Quaternion.FromToRotation(Vector3.forward, hitNormal);

        // For a normal pointing straight up or down, the yaw is replaced by the holder's yaw plus
        // 180 degrees; for other surfaces only the roll is zeroed.
        if (hitNormal == Vector3.up || hitNormal == Vector3.down)
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, 180f + controller.transform.eulerAngles.y, rot.eulerAngles.z);
        else
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 0f);
        
        if (tag == "Body" || tag == "Head")
        {
            if (DataManager.Instance.gameOption.showBlood)
            {
                // The effect is created from the prefab's name, then moved to the hit point and
                // turned to the surface.
                GameObject sparkleFX = RSC.Instance(sparkleBlood.name);
                sparkleFX.transform.position = hitPoint;
                sparkleFX.transform.rotation = rot;
            }
        }
        else if (tag == "Untagged")
        {
            GameObject sparkleFX = RSC.Instance(sparkleSmash.name);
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
    #endregion
}
