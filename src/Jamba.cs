/*
 * Runs a networked enemy whose death ends the mission. A slow coroutine picks the nearest target
 * and state. A per-frame coroutine carries out idle, patrol, chase or attack on a NavMeshAgent.
 * Attacks halt the agent, then spawn a hit object at hitPoint and hand it the damage, instead of
 * damaging the target directly. When TakeDamage kills it, Death stops the AI. Five seconds later
 * the game is flagged as won and over, and the object is destroyed over the network.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jamba : Monster {
	#region private variables
	Transform myTransform;
	Transform target = null;
	bool isDeath = false;

	float _patrolStayTime;
	float _attackRateTime;

	bool patrolling = false;						// 巡邏標記
	int patrolIdx = 0;
	Vector3[] patrolPosition;
	List<Transform> targets = new List<Transform>();
	#endregion

	#region public variables
	public NavMeshAgent agent;
	public Animation anim;
    public HitInteraction hitInteraction;
    public HitDisplayText hitDisplayText;

	public float spawnTime = 1.0f;					// 出生到update時間
	public float updateTime = 0.2f;					// AI_Function的更新時間
	public float patrolStayTime;					// 待定時間
	public float patrolMovementSpeed;				// 巡邏移動速度
	public float chaseRange;						// 追蹤範圍
	public float chaseMovementSpeed;				// 追蹤移動速度
	public float attackRange;						// 攻擊範圍
	public float attackRateTime;					// 攻擊速率
	public float attackDelayTime;					// 攻擊準備
	public float attackAnimOffset;					// 攻擊傷害偏移時間
	public Transform hitPoint;						// 攻擊點
	public GameObject hitEffect;
	#endregion

	private IEnumerator Start() {
		Initialize();
		Spawn();
		yield return new WaitForSeconds(spawnTime);
		StartCoroutine("CheckMonsterState", updateTime);
		StartCoroutine("UpdateAI");
	}

	IEnumerator CheckMonsterState(float t) {
		while(!isDeath) {
			yield return new WaitForSeconds(t);

			// 判斷是死亡立即回傳
			if (monsterState == MonsterState.Death) { /* do nothing */ }
			else {
				// 判斷最近的目標
				targets.Sort(delegate(Transform x, Transform y) {
					return Vector3.Distance(x.position, myTransform.position).CompareTo(Vector3.Distance(y.position, myTransform.position));
				});
				target = targets[0];
				var dist = Vector3.Distance(target.position, myTransform.position);
				// A strike whose animation is still playing keeps the state at Attack even if the
				// target has moved out of range. This stops a chase from cutting the strike short.
				// Otherwise the bands run attack, then chase (or alreadyFind), then patrol, then
				// idle.
				if (dist <= attackRange || anim.IsPlaying(monsterAnimations.attack)) { monsterState = MonsterState.Attack; }
				else if (dist <= chaseRange || alreadyFind) { monsterState = MonsterState.Chase; }
				else if (patrolling) { monsterState = MonsterState.Patrol; }
				else { monsterState = MonsterState.Idle; }
			}
		}
	}

	IEnumerator UpdateAI() {
		while(!isDeath) {
			switch (monsterState) {
				case MonsterState.Idle: Idle(); break;
				case MonsterState.Patrol: Patrol(); break;
				case MonsterState.Chase: Chase(); break;
				case MonsterState.Attack: Attack(); break;
				case MonsterState.Death: Death(); break;
			}

			yield return null;
		}
	}

	#region public functions
	public override void SetTargets(List<Transform> targets) { this.targets = targets; }
	#endregion

	#region protected functions
	/// <summary>
	/// Patrol points are fixed 3 units from the spawn position. The attack timer starts at
	/// attackRateTime, which is used if the first state reached is Attack.
	/// </summary>
	protected override void Initialize() {
		myTransform = transform;
		_patrolStayTime = patrolStayTime;
		_attackRateTime = attackRateTime;
		float dist = 3.0f;
		patrolPosition = new Vector3[4]{
			transform.position + Vector3.forward * dist,
			transform.position + Vector3.back * dist,
			transform.position + Vector3.left * dist,
			transform.position + Vector3.right * dist
		};
	}
	protected override void Spawn() { 
	}

	protected override void Idle() {
		_patrolStayTime -= Time.deltaTime;
		if (_patrolStayTime <= 0) {
			patrolIdx = Random.Range(0, patrolPosition.Length);
			patrolling = true;
		}
		else {
			anim.CrossFade(monsterAnimations.idle);
		}
	}
	protected override void Patrol() {
		agent.speed = patrolMovementSpeed;
		agent.SetDestination(patrolPosition[patrolIdx]);
		anim.CrossFade(monsterAnimations.walk);
		var dist = Vector3.Distance(patrolPosition[patrolIdx], myTransform.position);
		// Arrival within stopping distance plus 0.1 refills the stay timer and clears patrolling,
		// sending the enemy back to Idle.
		if(dist <= agent.stoppingDistance+0.1f) { _patrolStayTime = patrolStayTime; patrolling = false; }
	}
	protected override void Chase() {
		if(target == null) { return; }
		agent.speed = chaseMovementSpeed;
		agent.SetDestination(target.position);
		anim.CrossFade(monsterAnimations.walk);
		alreadyFind = true;
		// Reloaded on every chasing frame, so a strike begins attackDelayTime after the enemy
		// enters attack range. Later strikes follow every attackRateTime.
		_attackRateTime = attackDelayTime;
	}
	protected override void Attack() {
		if (target == null) { return; }
		_attackRateTime -= Time.deltaTime;
		if (_attackRateTime <= 0) {
			_attackRateTime = attackRateTime;
			StartCoroutine("MeleeAttack");
			anim.CrossFade(monsterAnimations.attack);
		}
		else {
			// 如果動作還在播放那就不轉身
			if (anim.IsPlaying(monsterAnimations.attack)) { return; }

			var dir = (target.position - myTransform.position);
			dir.y = 0;
			var rot = Quaternion.LookRotation(dir);
			// Turns at 6*deltaTime per frame, twice the rate of a factor of 3, with y zeroed so it
			// stays level.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rot, 6*Time.deltaTime);
		}
	}

	/// <summary>
	/// Stops the agent and plays the sound at once, then waits attackAnimOffset. It then spawns
	/// hitEffect at hitPoint and passes monsterData.damage to its JambaCrash component. The state
	/// is not rechecked, so the object spawns whenever the wait ends.
	/// </summary>
	IEnumerator MeleeAttack() {
		agent.Stop();
		monsterSoundFX.audio.PlayOneShot(monsterSoundFX.attack, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		yield return new WaitForSeconds(attackAnimOffset);
		// -----
		// 檢查是否有發生傷害
		var obj = Instantiate(hitEffect);
		obj.transform.position = hitPoint.position;
		obj.transform.GetComponent<JambaCrash>().TurnOn(monsterData.damage);
		// -----
		if(!isDeath) { agent.ResetPath(); agent.Resume(); }
	}

	protected override void Death() {
		isDeath = true;
		agent.Stop();
		agent.enabled = false;
		StartCoroutine("DestroyObject");
	}
	IEnumerator DestroyObject() {
		GetComponent<DropItemList>().Drop();
		var colliders = transform.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++) { colliders[i].enabled = false; }
		yield return new WaitForSeconds(5);
		// Killing this enemy sets missionSuccess and moves the game state to Over, after the
		// five-second wait.
		Singleton<GameManager>.Instance.missionSuccess = true;
		Singleton<GameManager>.Instance.state = State.Over;
		PhotonNetwork.Destroy(gameObject);
	}
	#endregion

	/// <summary>
	/// Ignored once dead. A hit sets alreadyFind and lowers health, clamped at 0. The killing hit
	/// adds the kill and exp, and a head hit also shows the HeadShot effect and counts it.
	/// </summary>
	[PunRPC]
	public void TakeDamage(float damage, bool head, int sender, string objName) {
		if (monsterState == MonsterState.Death) { return; }

		alreadyFind = true;
		monsterData.health -= damage;
		StartCoroutine(hitInteraction.TurnOn());
		hitDisplayText.ShowDamage(damage);
		if (monsterData.health <= 0) {
			monsterData.health = 0;
			monsterState = MonsterState.Death;
			Singleton<GameManager>.Instance.playDataRecord.kill += 1;
			Singleton<GameManager>.Instance.playDataRecord.exp += monsterData.exp;
			if (head) {
				Singleton<GameManager>.Instance.ShowEffectFX("HeadShot");
				Singleton<GameManager>.Instance.playDataRecord.actionHeadShotCnt += 1;
				anim.CrossFade(monsterAnimations.death);
			}
			else {
				anim.CrossFade(monsterAnimations.death);
			}
			monsterSoundFX.audio.PlayOneShot(monsterSoundFX.death, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		}
	}
}
