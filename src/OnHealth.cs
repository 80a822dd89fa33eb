/*
 * Tracks a player's shield and health over Photon. The owning client sums its mounted equipment's
 * defense into shield and its skin's value into health, and both become the maxima. Damage
 * arriving by RPC drains shield first and spills the rest into health. Reaching zero sends Die,
 * which on the owner ends the round offline or respawns online, and on the killer's client counts
 * the kill. Healing fills health first and tops up shield with the overflow, and a three-second
 * god mode after spawn makes both damage RPCs ignore hits.
 */
using UnityEngine;
using System.Collections;

public class OnHealth : Photon.MonoBehaviour
{
    public float Shield { get { return shield; } }
    public float Health { get { return health; } }

    public GameObject playerShield;
    public GameObject playerDeath;

    public float maxShield;
    public float maxHealth;

    /// <summary>
    /// Stored as ObscuredFloat, which converts implicitly to and from float, so the arithmetic
    /// below works on plain numbers.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat shield;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat health;

    /// <summary>
    /// While true, OnDamage and TakeDamage return before touching shield or health.
    /// </summary>
    public bool isGod;
    /// <summary>
    /// Set once health reaches zero so that further hits cannot send Die again.
    /// </summary>
    public bool isDeath;

    #region Initialize

    /// <summary>
    /// Only the owning client builds shield and health from its own saved equipment and skin.
    /// </summary>
    void Awake()
    {
        if (photonView.isMine)
        {
            CalculationMountItem();
        }
    }

    void Start()
    {
        if (photonView.isMine)
        {
            Singleton<GameManager>.Instance.UpdateHealthInfo();

            // Online, the RPC goes to All so every client runs the spawn shield and god mode on
            // this player's copy; offline no invincibility is started.
            if (!PhotonNetwork.offlineMode)
            {
                photonView.RPC("Invincible", PhotonTargets.All);
            }
        }
    }

    [PunRPC]
    void Invincible()
    {
        StartCoroutine("SpawnGodMode");
    }

    IEnumerator SpawnGodMode()
    {
        isGod = true;
        playerShield.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        playerShield.SetActive(false);
        isGod = false;
    }

    #endregion

    #region CalculationMountItem

    /// <summary>
    /// Each of head, face, back and foot adds its defense to shield when its item id is non-zero.
    /// The inventory entry sits at slotNum - 1 of that slot's list. Level 0 reads the base defense,
    /// and level n reads lv[n - 1], so level 2 reads lv[1]. Only the skin adds health, and the
    /// final sums become maxShield and maxHealth.
    /// </summary>
    void CalculationMountItem()
    {
        UserMountInfo userMountInfo = Singleton<DataManager>.Instance.gameData.userMountInfo;

        if(userMountInfo.head != 0)
        {
            DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[userMountInfo.head];
            int itemLevel = Singleton<DataManager>.Instance.gameData.userInventory.head[defineItem.slotNum - 1].level;
            int defense = 0;

            if (itemLevel == 0)
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.head].defense;
            }
            else
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.head].lv[itemLevel - 1];
            }

            shield += defense;
        }

        if (userMountInfo.face != 0)
        {
            DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[userMountInfo.face];
            int itemLevel = Singleton<DataManager>.Instance.gameData.userInventory.face[defineItem.slotNum - 1].level;
            int defense = 0;

            if (itemLevel == 0)
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.face].defense;
            }
            else
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.face].lv[itemLevel - 1];
            }

            shield += defense;
        }

        if (userMountInfo.back != 0)
        {
            DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[userMountInfo.back];
            int itemLevel = Singleton<DataManager>.Instance.gameData.userInventory.back[defineItem.slotNum - 1].level;
            int defense = 0;

            if (itemLevel == 0)
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.back].defense;
            }
            else
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.back].lv[itemLevel - 1];
            }

            shield += defense;
        }

        if (userMountInfo.foot != 0)
        {
            DefineItem defineItem = Singleton<DBTableManager>.Instance.defineItem[userMountInfo.foot];
            int itemLevel = Singleton<DataManager>.Instance.gameData.userInventory.foot[defineItem.slotNum - 1].level;
            int defense = 0;

            if (itemLevel == 0)
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.foot].defense;
            }
            else
            {
                defense = (int)Singleton<DBTableManager>.Instance.refDefense[userMountInfo.foot].lv[itemLevel - 1];
            }

            shield += defense;
        }

        if (userMountInfo.skin != 0)
        {
            health += (int)Singleton<DBTableManager>.Instance.refSkin[userMountInfo.skin].health;
        }

        maxShield = shield;
        maxHealth = health;
    }
    #endregion

    #region HealthAction

    /// <summary>
    /// Only what would pass maxHealth goes to shield, which is itself capped at maxShield. Example:
    /// health 90, maxHealth 100 and amount 25 give health 100 and curCharge 25 - (100 - 90) = 15
    /// added to shield.
    /// </summary>
    public void Healing(float amount)
    {
        float curHP = health;

        health += amount;

        if (maxHealth < health)
        {
            health = maxHealth;
            float curCharge = amount - (maxHealth - curHP);
            shield += curCharge;

            if(maxShield < shield)
            {
                shield = maxShield;
            }
        }
    }

    /// <summary>
    /// Handles damage that has no player sender. Example: shield 20, health 100 and damage 30 leave
    /// shield 0 and health 90. On death, Die is sent to the master client only, with no headshot,
    /// sender 0 and a null object name.
    /// </summary>
    [PunRPC]
    public void OnDamage(float damage, Transform from)
    {
        if (isGod || isDeath) { return; }

        if (damage <= shield)
        {
            shield -= damage;
        }
        else
        {
            float remainDamage = damage - shield;
            shield = 0;
            health -= remainDamage;

            if (health <= 0)
            {
                isDeath = true;
                health = 0;
                gameObject.GetPhotonView().RPC("Die", PhotonTargets.MasterClient, false, 0, null);
            }
        }

        Singleton<GameManager>.Instance.OnInteractionHitArrow(from);
        Singleton<GameManager>.Instance.OnInteractionHitScreen();
        Singleton<GameManager>.Instance.UpdateHealthInfo();

        // 한 판 당 데이터 기록
        Singleton<GameManager>.Instance.playDataRecord.damageReceived += damage;
    }

    /// <summary>
    /// Player-to-player damage with the same shield-then-health rule; death broadcasts Die to All
    /// so each client can credit the sender and show the kill message.
    /// </summary>
    [PunRPC]
    public void TakeDamage(float damage, bool head, int sender, string objName)
    {
        if (isGod || isDeath) { return; }

        if (damage <= shield)
        {
            shield -= damage;
        }
        else
        {
            float remainDamage = damage - shield;
            shield = 0;
            health -= remainDamage;

            if (health <= 0)
            {
                isDeath = true;
                health = 0;
                gameObject.GetPhotonView().RPC("Die", PhotonTargets.All, head, sender, objName);
            }
        }

        // The hit indicator points toward the sender player's TagObject, cast to a Transform.
        Singleton<GameManager>.Instance.OnInteractionHitArrow((Transform)PhotonNetwork.player.Get(sender).TagObject);
        Singleton<GameManager>.Instance.OnInteractionHitScreen();
        Singleton<GameManager>.Instance.UpdateHealthInfo();

        //한 판 당 데이터 기록
        Singleton<GameManager>.Instance.playDataRecord.damageReceived += damage;
    }
    #endregion

    #region Die

    /// <summary>
    /// A view with instantiationId 0 is simply destroyed locally. Otherwise the owner drops its
    /// weapon and plays the death camera, and the client whose player ID equals sender counts the
    /// kill and any headshot.
    /// </summary>
    [PunRPC]
    void Die(bool head, int sender, string objName)
    {
        if (GetComponent<PhotonView>().instantiationId == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            if (photonView.isMine)
            {
                Singleton<GameManager>.Instance.controller.currentWeapon.UnHold();

                Singleton<GameManager>.Instance.CameraActionPlayerDeath();

                // Offline, the round ends as a failed mission instead of respawning.
                if(PhotonNetwork.offlineMode)
                {
                    // 싱글모드
                    gameObject.SetActive(false);
                    Singleton<GameManager>.Instance.missionSuccess = false;
                    Singleton<GameManager>.Instance.state = State.Over;
                }
                else
                {
                    // 멀티모드 및 연습 모드
                    gameObject.SetActive(false);
                    // The networked object is removed for every client before a new player is
                    // spawned.
                    PhotonNetwork.Destroy(gameObject);
                    Singleton<GameManager>.Instance.RespawnPlayer();

                    // KDA
                    Singleton<GameManager>.Instance.SetCustomPropertiesKDA("death");
                    Singleton<GameManager>.Instance.playDataRecord.multiPlayDeath++;
                }
            }
            else if (PhotonNetwork.player.ID == sender)
            {
                if (head)
                {
                    Singleton<GameManager>.Instance.ShowEffectFX("HeadShot");
                    Singleton<GameManager>.Instance.playDataRecord.multiPlayHeadShot++;
                }

                Singleton<GameManager>.Instance.SetCustomPropertiesKDA("kill");
                Singleton<GameManager>.Instance.playDataRecord.multiPlayKill++;
            }

            // The team score, kill message and death effect apply only online, and the team score
            // is kept by the master client alone.
            if (PhotonNetwork.offlineMode)
                return;

            if (PhotonNetwork.isMasterClient) Singleton<GameManager>.Instance.SetCustomPropertiesKDA("team", PhotonNetwork.player.Get(sender).GetTeam());
            Singleton<GameManager>.Instance.panelMultiPlaySystem.systemMessage.SysMessageKill(PhotonNetwork.player.Get(sender), photonView.owner, objName);
            Instantiate(playerDeath, gameObject.transform.position, gameObject.transform.rotation);
        }
    }
    #endregion
}
