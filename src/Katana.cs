/*
 * Runs the swing on all clients, then after delaySync seconds raycasts from the screen centre,
 * sends TakeDamage to the owner of any opposing player hit and has every client spawn the impact
 * sparkle for the hit tag. Only the attacking client raycasts and applies damage. Awake caches
 * photonView, which every other method relies on.
 */
using System.Collections;
using UnityEngine;

public class Katana : Weapon
{
    public float delaySync;

    public GameObject sparkleBlood;
    public GameObject sparkleSmash;
    public GameObject sparkleShield;

    private PhotonView photonView;

    private void Awake()
    {
        photonView = gameObject.GetPhotonView();

        // Layer 1 gives the Attack clip priority over animations on lower layers.
        anim["Attack"].layer = 1;
    }

    public override void Hold()
    {
        base.Hold();

        if (photonView.isMine == false) { return; }

        GameManager.Instance.UpdateUserControl(FireType.Normal, UltimateType.None);
    }

    public override void UnHold()
    {
        base.UnHold();
    }

    public override void Attack()
    {
        // AttackFX runs base.Attack on all clients, this one too, before the local coroutine
        // starts.
        photonView.RPC("AttackFX", PhotonTargets.All);

        StartCoroutine("AttackCoroutine");
    }

    private IEnumerator AttackCoroutine()
    {
        yield return new WaitForSeconds(delaySync);

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(controller.FPSControl.HalfScreen.x, controller.FPSControl.HalfScreen.y, 1.0f));
        RaycastHit hit;
        // A miss is detected below through hit.transform being null.
        Physics.Raycast(ray, out hit, distance, (int)hitLayerMask);

        // Damage ranges over 99% to 100% of weaponPower, so 100 gives 99 to 100, or 198 to 200 on
        // the head.
        var damage = Random.Range(weaponPower * 0.99f, weaponPower);
        
        if (hit.transform != null)
        {
            if (hit.collider.tag == "Body")
            {
                PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();

                PunTeams.Team targetTeam = hit.transform.root.gameObject.GetPhotonView().owner.GetTeam();

                // A target without a team always passes, even when this player also has none.
                if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
                {
                    var target = hit.transform.root.gameObject.GetPhotonView();
                    target.RPC("TakeDamage", target.owner, damage, false, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += damage;
                }
            }
            else if (hit.collider.tag == "Head")
            {
                PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();

                PunTeams.Team targetTeam = hit.transform.root.gameObject.GetPhotonView().owner.GetTeam();

                if (targetTeam != myTeam || targetTeam == PunTeams.Team.none)
                {
                    var target = hit.transform.root.gameObject.GetPhotonView();
                    target.RPC("TakeDamage", target.owner, damage * 2, true, PhotonNetwork.player.ID, objName);
                    GameManager.Instance.playDataRecord.damageGiven += damage * 2;
                }
            }

            // All clients receive the collider tag, point and normal; tags other than Body, Head,
            // Untagged and Shield produce no sparkle.
            photonView.RPC("EffectFX", PhotonTargets.All, hit.collider.tag, hit.point, hit.normal);
        }
        else
        {
            photonView.RPC("EffectFX", PhotonTargets.All, string.Empty, Vector3.zero, Vector3.zero);
        }
    }

    [PunRPC]
    private void AttackFX()
    {
        base.Attack();
    }

    [PunRPC]
    private void EffectFX(string tag, Vector3 hitPoint, Vector3 hitNormal)
    {
        Quaternion rot = Quaternion.FromToRotation(Vector3.forward, hitNormal);
        if (hitNormal == Vector3.up || hitNormal == Vector3.down)
        {
            // Straight up or down normals take their yaw from the controller plus 180 degrees,
            // e.g. 10 gives 190; other normals keep their yaw and drop roll.
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, 180.0f + controller.transform.eulerAngles.y, rot.eulerAngles.z);
        }
        else
        {
            rot.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 0);
        }

        if (tag == "Body" || tag == "Head")
        {
            if (DataManager.Instance.gameOption.showBlood == true)
            {
                // RSC.Instance gets the prefab's name; the returned object is moved to the hit
                // point and turned by rot.
                GameObject sparkle = RSC.Instance(sparkleBlood.name);
                sparkle.transform.position = hitPoint;
                sparkle.transform.rotation = rot;
            }
        }
        else if (tag == "Untagged")
        {
            GameObject sparkle = RSC.Instance(sparkleSmash.name);
            sparkle.transform.position = hitPoint;
            sparkle.transform.rotation = rot;
        }
        else if (tag == "Shield")
        {
            GameObject sparkle = RSC.Instance(sparkleShield.name);
            sparkle.transform.position = hitPoint;
            sparkle.transform.rotation = rot;
        }
    }
}
