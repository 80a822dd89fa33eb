/*
 * Drives one networked enemy through Idle, Patrol, Chase, Attack and Death with two coroutines
 * started after a spawn delay. CheckMonsterState polls every updateTime seconds, sorts the targets
 * by distance and picks the state; UpdateAI runs every frame and calls that state's handler. Idle
 * and Patrol hand off through a stay timer and the patrolling flag, and Chase and Attack hand off
 * through _attackRateTime. TakeDamage is an RPC that lowers health and, at zero, sets Death, which
 * ends both loops and destroys the object five seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Dog : Monster {
    // AI.
    public NavMeshAgent agent;
    public Animation anim;
    public HitInteraction hitInteraction;
    public HitDisplayText hitDisplayText;

    // AI State.
    public float patrolStayTime;
    public float patrolMovementSpeed;

    public float chaseRange;
    public float chaseMovementSpeed;

    public float attackRange;
    public float attackRateTime;
    /// <summary>
    /// Loaded into _attackRateTime on every Chase frame, so the first swing comes this many seconds
    /// after Attack takes over.
    /// </summary>
    public float attackDelayTime;
    public float attackAnimOffset;

    // AI Helper.
    Transform myTransform;
    Transform target;
    bool isDeath;
    
    // Patrol.
    float _patrolStayTime;
    /// <summary>
    /// True from when Idle picks a patrol point until Patrol reaches it; CheckMonsterState reads it
    /// to choose Patrol over Idle.
    /// </summary>
    bool patrolling = false;
    int patrolIdx;

    // Attack.
    float _attackRateTime;

    // Patrol Position.
    Vector3[] patrolPosition;

    // Find Target.
    List<Transform> targets = new List<Transform>();
    public float spawnTime = 1f;
    public float updateTime = 0.2f;

    float monsterSpeedPow = 1f;

    IEnumerator Start() {
        Initialize();
        Spawn();
        yield return new WaitForSeconds(spawnTime);

        StartCoroutine("CheckMonsterState", updateTime);
        StartCoroutine("UpdateAI");
    }

    IEnumerator CheckMonsterState(float t) {
        while(!isDeath) {
            yield return new WaitForSeconds(t);

            // TakeDamage sets Death between polls; skipping here keeps the distance rules from
            // overwriting it before UpdateAI calls Death.
            if(monsterState == MonsterState.Death) continue;

            if(target == null) {
                SetTargets(GameManager.Instance.targets);
                target = targets[0];
            }

            // SetTargets keeps the list reference, so this sorts GameManager's own list in place,
            // nearest first; with targets 8 and 2 units away, the 2-unit one ends at index 0.
            targets.Sort(delegate(Transform x, Transform y) {
                return Vector3.Distance(x.position, myTransform.position).CompareTo(
                        Vector3.Distance(y.position, myTransform.position));
            });


            // 타겟과의 최단 거리.
            target = targets[0];

            // Checked in order: with attackRange 2 and chaseRange 10, a distance of 1.5 gives
            // Attack, 6 gives Chase, and 15 gives Patrol or Idle unless alreadyFind is set.
            float dist = Vector3.Distance(target.position, myTransform.position);

            // 현재 거리에 따른 몬스터 상태.
            if(dist <= attackRange) {
                monsterState = MonsterState.Attack;
            } else if(dist <= chaseRange || alreadyFind) {
                // Chase and TakeDamage set alreadyFind and nothing here clears it, so after the
                // first chase or hit the monster keeps chasing at any distance.
                monsterState = MonsterState.Chase;
            } else if(patrolling == true) {
                monsterState = MonsterState.Patrol;
            } else {
                monsterState = MonsterState.Idle;
            }
        }
    }

    /// <summary>
    /// Yields one frame per pass, so handlers run each frame with Time.deltaTime, while the state
    /// only changes on the slower polls.
    /// </summary>
    IEnumerator UpdateAI() {
        while(!isDeath) {
            switch(monsterState) {
                case MonsterState.Idle :
                    Idle();
                    break;
                case MonsterState.Patrol :
                    Patrol();
                    break;
                case MonsterState.Chase :
                    Chase();
                    break;
                case MonsterState.Attack :
                    Attack();
                    break;
                case MonsterState.Death :
                    Death();
                    break;
            }

            yield return null;
        }
    }

    //---------------------------------------------------------
    // Find Target.
    //---------------------------------------------------------
    public override void SetTargets(List<Transform> targets) {
        this.targets = targets;
    }

    //---------------------------------------------------------
    // AI Method.
    /////////////////////////////////////// ..
    protected override void Initialize() {
        myTransform = transform;

        _patrolStayTime = patrolStayTime;
        _attackRateTime = attackRateTime;

        float distance = 3f;

        // Four points 3 units along the world axes from the start; from (0,0,0) they are (0,0,3),
        // (0,0,-3), (-3,0,0) and (3,0,0).
        patrolPosition = new Vector3[4];
        patrolPosition[0] = transform.position + Vector3.forward * distance;
        patrolPosition[1] = transform.position + Vector3.back * distance;
        patrolPosition[2] = transform.position + Vector3.left * distance;
        patrolPosition[3] = transform.position + Vector3.right * distance;

        // One random factor between 1 and 1.715 scales both the run clip and the chase speed; 1.5
        // turns a chase speed of 4 into 6.
        monsterSpeedPow = UnityEngine.Random.Range(1f, 1.715f);
        anim[monsterAnimations.run].speed = monsterSpeedPow;
        chaseMovementSpeed *= monsterSpeedPow;
        // A higher layer takes priority, so the attack clip plays over the layer 0 clips.
        anim[monsterAnimations.attack].layer = 1;

        agent.speed = patrolMovementSpeed;
    }

    protected override void Spawn() {
        anim.Play(monsterAnimations.spawn);
    }

    protected override void Idle() {
        _patrolStayTime -= Time.deltaTime;

        if(_patrolStayTime <= 0f) {
            patrolIdx = UnityEngine.Random.Range(0, patrolPosition.Length);
            // Until the next poll switches to Patrol, Idle keeps running and may pick a new index
            // each frame.
            patrolling = true;
        } else {
            anim.CrossFade(monsterAnimations.idle);
        }
    }

    protected override void Patrol() {
        agent.speed = patrolMovementSpeed;
        agent.SetDestination(patrolPosition[patrolIdx]);  // 목적지로 이동..

        anim.CrossFade(monsterAnimations.walk);

        float dist = Vector3.Distance(patrolPosition[patrolIdx], myTransform.position);
        // Arrival within stoppingDistance plus 0.1 resets the stay timer and clears patrolling, so
        // the next poll returns to Idle.
        if(dist <= (agent.stoppingDistance+0.1f)) {
            _patrolStayTime = patrolStayTime;
            patrolling = false;
        }
    }


    protected override void Chase() {
        if(target == null) return;

        agent.speed = chaseMovementSpeed;
        agent.SetDestination(target.position);  // 타겟으로 이동...

        anim.CrossFade(monsterAnimations.run);

        alreadyFind = true;
        _attackRateTime = attackDelayTime;
    }

    protected override void Attack() {
        if(target == null) return;

        _attackRateTime -= Time.deltaTime;
        // 한번의 공격이 끝나고 attackRateTime 이후에 다시공격.
        if(_attackRateTime <= 0f) {
            _attackRateTime = attackRateTime;

            StartCoroutine("MeleeAttack");

            anim.CrossFade(monsterAnimations.attack);
        } else {
            // 플레이 중인 에니메이션이 있다면 다른 동작을 하지 않음.
            if(anim.IsPlaying(monsterAnimations.attack)) return;

            // 타겟을 바라봄.
            Vector3 dir = target.position - myTransform.position;
            dir.y = 0f;
            Quaternion rotation = Quaternion.LookRotation(dir);
            // Each frame turns a 3*deltaTime share of the remaining angle, about 5 percent at 60
            // frames per second.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, 3f * Time.deltaTime);
        }
    }

    IEnumerator MeleeAttack() {
        yield return new WaitForSeconds(attackAnimOffset);

        // Rechecked after the wait, so no damage is sent if the monster left Attack meanwhile; the
        // sound plays either way.
        if(monsterState == MonsterState.Attack && target != null) {
            target.gameObject.GetPhotonView().RPC("OnDamage", PhotonTargets.MasterClient, 
                                                    (float)monsterData.damage, myTransform);
        }
 
        monsterSoundFX.audio.PlayOneShot(monsterSoundFX.attack, DataManager.Instance.gameOption.volumeSFX);
    }

    //---------------------------------------------------------
    // Monster State.
    /////////////////////////////////////// ..
    protected override void Death() {
        isDeath = true;
        agent.Stop(); 
        agent.enabled = false;

        StartCoroutine("DestroyObject");
    }

    IEnumerator DestroyObject() {
        GetComponent<DropItemList>().Drop();
        
        // Turns off every BoxCollider on this object and its children before the five-second wait.
        BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();
        for(int i=0 ; i<colliders.Length ; i++)
            colliders[i].enabled = false;

        yield return new WaitForSeconds(5f);

        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    public void TakeDamage(float damage, bool head, int sender, string objName) {
        if(monsterState == MonsterState.Death) return;
        alreadyFind = true;

        monsterData.health -= damage;

        // 맞음 효과.
        StartCoroutine(hitInteraction.TurnOn());
        hitDisplayText.ShowDamage(damage);

        if(monsterData.health <= 0f) {
            monsterData.health = 0f;
            monsterState = MonsterState.Death;

            GameManager.Instance.playDataRecord.kill++;
            GameManager.Instance.playDataRecord.exp += monsterData.exp;
            
            if(head) {
                GameManager.Instance.ShowEffectFX("HeadShot");
                GameManager.Instance.playDataRecord.actionHeadShotCnt++;
                anim.CrossFade(monsterAnimations.headshot);
            } else {
                anim.CrossFade(monsterAnimations.death);
            }

            monsterSoundFX.audio.PlayOneShot(monsterSoundFX.death, DataManager.Instance.gameOption.volumeSFX);
        }
    }
}
