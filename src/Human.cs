/*
 * Same enemy loop as the dog: after a spawn delay, one coroutine polls distances to pick Idle,
 * Patrol, Chase or Attack, and another runs that state's handler every frame until Death. In
 * actionMode it only plays "Eat" and starts neither loop. Initialize picks random walk, run and
 * attack clip names before scaling the run clip and chase speed by one random factor. TakeDamage
 * lowers health and at zero sets Death, which ends both loops, drops items unless startMode is on
 * and destroys the object after five seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Human : Monster {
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
    public float attackDelayTime;
    /// <summary>
    /// Seconds MeleeAttack waits after a swing starts before sending damage.
    /// </summary>
    public float attackAnimOffset;

    // AI Helper.
    Transform myTransform;
    Transform target;
    /// <summary>
    /// Set only in Death; both coroutine loops exit once it is true.
    /// </summary>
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
        if(actionMode) {
            anim.Play("Eat");
        } else {
            Spawn();
            yield return new WaitForSeconds(spawnTime);

            // The string form lets updateTime be passed as the polling interval t.
            StartCoroutine("CheckMonsterState", updateTime);
            StartCoroutine("UpdateAI");
        }
    }

    IEnumerator CheckMonsterState(float t) {
        while(!isDeath) {
            yield return new WaitForSeconds(t);

            // TakeDamage sets Death between polls; skipping here keeps it from being overwritten
            // before UpdateAI calls Death.
            if(monsterState == MonsterState.Death) continue;

            // Only the list is taken here; target is set from the sorted list below.
            if(target == null) {
                SetTargets(GameManager.Instance.targets);
            }

            // Sorts GameManager's own list in place, nearest first, since SetTargets stores the
            // reference rather than a copy.
            targets.Sort(delegate(Transform x, Transform y) {
                return Vector3.Distance(x.position, myTransform.position).CompareTo(
                        Vector3.Distance(y.position, myTransform.position));
            });

            // 타겟과의 최단 거리.
            target = targets[0];

            // With attackRange 2 and chaseRange 10, a distance of 1.5 gives Attack, 6 gives Chase,
            // and 15 gives Patrol or Idle unless alreadyFind is set.
            float dist = Vector3.Distance(target.position, myTransform.position);

            // 현재 거리에 따른 몬스터 상태.
            if(dist <= attackRange) {
                monsterState = MonsterState.Attack;
            } else if(dist <= chaseRange || alreadyFind) {
                monsterState = MonsterState.Chase;
            } else if(patrolling == true) {
                monsterState = MonsterState.Patrol;
            } else {
                monsterState = MonsterState.Idle;
            }
        }
    }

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
    // AI Method..
    /////////////////////////////////////// ..
    protected override void Initialize() {
        myTransform = transform;

        _patrolStayTime = patrolStayTime;
        _attackRateTime = attackRateTime;

        float distance = 3f;

        patrolPosition = new Vector3[4];
        patrolPosition[0] = transform.position + Vector3.forward * distance;
        patrolPosition[1] = transform.position + Vector3.back * distance;
        patrolPosition[2] = transform.position + Vector3.left * distance;
        patrolPosition[3] = transform.position + Vector3.right * distance;

        StringBuilder sb = new StringBuilder();

        // The integer Range excludes its upper bound, so walk and run pick 1 to 4 and attack picks
        // 1 to 5; "D3" pads to three digits, so 2 becomes "Walk_002".
        int runNext = UnityEngine.Random.Range(1, 5);
        sb.Append("Walk_");
        sb.Append(runNext.ToString("D3"));
        monsterAnimations.walk = sb.ToString();
        // Clearing the length lets the same builder be reused for the next name.
        sb.Length = 0;

        runNext = UnityEngine.Random.Range(1, 5);
        sb.Append("Run_");
        sb.Append(runNext.ToString("D3"));
        monsterAnimations.run = sb.ToString();
        sb.Length = 0;

        runNext = UnityEngine.Random.Range(1, 6);
        sb.Append("Attack_");
        sb.Append(runNext.ToString("D3"));
        monsterAnimations.attack = sb.ToString();
        sb.Length = 0;

        monsterSpeedPow = UnityEngine.Random.Range(1f, 3f);
        // Runs after the names are chosen, so the speed and layer go to the randomly picked clips;
        // a factor of 2 doubles both the run clip speed and chaseMovementSpeed.
        anim[monsterAnimations.run].speed = monsterSpeedPow;
        chaseMovementSpeed *= monsterSpeedPow;
        anim[monsterAnimations.attack].layer = 1;

        agent.speed = patrolMovementSpeed;
    }

    protected override void Spawn() {
        anim.Play(monsterAnimations.spawn);
    }

    protected override void Idle() {
        _patrolStayTime -= Time.deltaTime;

        if(_patrolStayTime <= 0f) {
            // Gives 0 to 3; until the next poll switches to Patrol, Idle may pick again each
            // frame.
            patrolIdx = UnityEngine.Random.Range(0, patrolPosition.Length);
            patrolling = true;
        } else {
            anim.CrossFade(monsterAnimations.idle);
        }
    }

    protected override void Patrol() {
        // Set every frame because Chase leaves the agent at chase speed.
        agent.speed = patrolMovementSpeed;
        agent.SetDestination(patrolPosition[patrolIdx]);  // 목적지로 이동..

        anim.CrossFade(monsterAnimations.walk);

        float dist = Vector3.Distance(patrolPosition[patrolIdx], myTransform.position);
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
        // Reloaded every chase frame, giving the delay before the first swing.
        _attackRateTime = attackDelayTime;
    }

    protected override void Attack() {
        if(target == null) return;

        _attackRateTime -= Time.deltaTime;
        // 한번의 공격이 끝나고 attackRateTime 이후에 다시공격.
        if(_attackRateTime <= 0f) {
            // Reload first so the next swing comes attackRateTime seconds later.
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
            // Each frame turns a 3*deltaTime share of the remaining angle toward the target, kept
            // flat by the zeroed y.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, 3f * Time.deltaTime);
        }
    }

    IEnumerator MeleeAttack() {
        yield return new WaitForSeconds(attackAnimOffset);

        // Rechecked after the wait, so no damage is sent if the monster left Attack; the sound
        // plays either way.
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
        // Items drop only when startMode is off.
        if(!DataManager.Instance.startMode)
            GetComponent<DropItemList>().Drop();

        BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();
        for(int i=0 ; i<colliders.Length ; i++)
            colliders[i].enabled = false;

        yield return new WaitForSeconds(5f);

        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    public void TakeDamage(float damage, bool head, int sender, string objName) {
        if(monsterState == MonsterState.Death) return;
        // Any hit makes the next poll choose Chase whatever the distance.
        alreadyFind = true;

        monsterData.health -= damage;

        // 맞음 효과.
        StartCoroutine(hitInteraction.TurnOn());
        hitDisplayText.ShowDamage(damage);

        // Health is clamped, so 30 minus 40 is stored as 0.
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
