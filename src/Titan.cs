using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Two coroutines drive the AI. CheckMonsterState picks the state every updateTime seconds, and
/// UpdateAI runs that state's handler every frame.
/// </summary>
public class Titan : Monster {

	private Transform myTransform;
	private Transform target;
	private bool isDeath;
	private float _patrolStayTime;
	private float _attackRateTime;
	
	public NavMeshAgent agent;
	public Animation anim;
	public HitInteraction hitInteraction;
	public HitDisplayText hitDisplayText;
	
	public float patrolStayTime;
	public float patrolMovementSpeed;
	public float chaseRange;
	public float chaseMovementSpeed;
	public float attackRange;
	public float attackRateTime;
	public float attackDelayTime;
	public float attackAnimOffset;
	public float spawnTime  = 1.0f;
	public float updateTime = 0.2f;
	
	private Vector3[] patrolPosition;
	private List<Transform> targets = new List<Transform>();
	private bool patrolling;
	private int patrolIdx;


    /// <summary>
    /// No AI runs until spawnTime has passed, so a new titan stays inert during spawning.
    /// </summary>
    IEnumerator Start()
    {
		Initialize();
		Spawn();
		
        yield return new WaitForSeconds(spawnTime);
		
        // Started by name, which allows a single argument, here the polling interval.
        StartCoroutine("CheckMonsterState", updateTime);
        StartCoroutine("UpdateAI");
    }
	
	IEnumerator CheckMonsterState(float t)
	{
		while (!isDeath)
		{
			yield return new WaitForSeconds(t);
			
			// Once dead the state is never recomputed. The loop only waits until isDeath ends it.
			if (monsterState == MonsterState.Death) 
				continue;
								
			// 타겟들중에 가장 가까운 타겟을 계산
			targets.Sort( (x,y) => Vector3.Distance(x.position, myTransform.position).CompareTo(Vector3.Distance(y.position, myTransform.position)));	
			target = targets[0];
			
			// 가까운 타겟과의 거리 계산
			float dist = Vector3.Distance(target.position, myTransform.position);
			
			// 어택 레인지안에 타겟이 들어오면 Attack 상태로 전환
			if (dist <= attackRange) {	
				monsterState = MonsterState.Attack;
			}
			// 체이스 레인지 안에 타겟이 들어오거나 처음 찾은 상태면 Chase 상태로 전환
			else if (dist <= chaseRange || alreadyFind) {
				monsterState = MonsterState.Chase;
			}
			// 패트롤 플레그가 활성화면 Patrol 상태로 전환
			else if (patrolling) {
				monsterState = MonsterState.Patrol;
			}
			// 그렇지 안으면 Idle 상태로 전환
			else {	
				monsterState = MonsterState.Idle;
			}
		}
	}
	
	IEnumerator UpdateAI()
	{
		while (!isDeath)
		{
			switch (monsterState)
			{
			case MonsterState.Idle:		Idle();		break;
			case MonsterState.Patrol:	Patrol();	break;
			case MonsterState.Chase:	Chase(); 	break;
			case MonsterState.Attack:	Attack();	break;
			case MonsterState.Death: 	Death();	break;
			}
			
			yield return null;
		}	
	}
	
	// 타겟 세팅
	public override void SetTargets(List<Transform> targets)
	{
		this.targets = targets;
	}
	
	// 초기화
	protected override void Initialize()
	{	
		myTransform  = transform;
		_patrolStayTime = patrolStayTime;
		_attackRateTime = attackRateTime;
		
		// 패트롤 경로 생성
		float offset = 3.0f;
		patrolPosition = new Vector3[4];
		patrolPosition[0] = transform.position + Vector3.forward * offset;
		patrolPosition[1] = transform.position + Vector3.back * offset;
		patrolPosition[2] = transform.position + Vector3.left * offset;
		patrolPosition[3] = transform.position + Vector3.right * offset;
	}
	
	// 스폰
	protected override void Spawn()
	{
		
	}
	
	// Idle 상태
	protected override void Idle()
	{	
		// 패트롤 상태로 바꾸기 위한 시간 계산
		_patrolStayTime -= Time.deltaTime;
		
		// 패트롤 상태로 바꾸기 위한 시간이 지나면 패트롤 상태로 전환
		if (_patrolStayTime <= 0.0f) 
		{
			// The int overload excludes the maximum, so the index is 0 to 3. The stay timer is
			// reset only when the point is reached.
			patrolIdx     = Random.Range(0, patrolPosition.Length);
			patrolling    = true;
		}
		// 그렇지않으면 Idle 애니메이션
		else 
		{	
			anim.CrossFade(monsterAnimations.idle);
		}
	}
	
	// 패트롤
	protected override void Patrol()
	{			
		agent.speed       = patrolMovementSpeed;	
		agent.SetDestination(patrolPosition[patrolIdx]);
		
		// Walk 애니메이션
		anim.CrossFade(monsterAnimations.walk);
		
		// 목표 경로와의 거리 계산
		float dist = Vector3.Distance(patrolPosition[patrolIdx], myTransform.position);
		
		// 목표 경로와 일정 수치 이상 가까워지면 패트롤 종료
		if (dist <= (agent.stoppingDistance + 0.1f)) 
		{
			_patrolStayTime = patrolStayTime;
			patrolling      = false;
		}
	}
	
	// 추적
	protected override void Chase()
	{
		// 추적 타겟이 없으면 리턴
		if (target == null)
			return;
				
		agent.speed       = chaseMovementSpeed;	
		agent.SetDestination(target.position);
		
		// 찾았다는 플레그 설정
		alreadyFind = true;
			
		// Run 애니메이션	
		anim.CrossFade(monsterAnimations.run);	
		
		// Attack Delay Time 설정
		_attackRateTime  = attackDelayTime;	
	}
	
	// 공격
	protected override void Attack()
	{	
		// 추적 타겟이 없으면 리턴
		if (target == null)
			return;
		
		// 공격 Rate Time 계산
		_attackRateTime  -= Time.deltaTime;
		
		// 공격 Rate Time이 지나면 공격 
		if ( _attackRateTime <= 0.0f ) {
			_attackRateTime  = attackRateTime;
			StartCoroutine("MeleeAttack");
			anim.CrossFade(monsterAnimations.attack);
		}
		else {
			// 공격 애니메이션이 실행중에는 타켓 바라보는 처리 안함
			if ( anim.IsPlaying(monsterAnimations.attack) )
				return;
			
			// 타겟 바라보는 처리
			Vector3 lookRotation = target.position - myTransform.position;
			// Zeroing y keeps the titan turning only around the vertical axis.
			lookRotation.y       = 0.0f;
			
			Quaternion targetRotation = Quaternion.LookRotation(lookRotation);
			// Slerp by 3·deltaTime closes a fraction of the remaining angle each frame, easing
			// toward the target.
			myTransform.rotation      = Quaternion.Slerp(myTransform.rotation, targetRotation, 3.0f * Time.deltaTime);
		}
	}
	
	IEnumerator MeleeAttack()
	{
		// 공격 애니메이션 시작과 동시에 대미지를 주는 타이밍이 있어 일정 시간 이후에 대미지를 주도록함
		// (맨 처음 타이탄 공격시 마이 플레이어가 죽는 현상 발생을 막기위해)
		yield return new WaitForSeconds(attackAnimOffset);
		
		// 공격 상태가 아니거나 타겟이 없으면 대미지를 주지 않음
		if (monsterState == MonsterState.Attack && target != null)
		{
			// 대미지를 받을 Transform의 PhotonView 얻기
			PhotonView photonView = target.gameObject.GetPhotonView();
			
			// 얻어진 PhotonView의 RPC 함수를 호출, 대미지를 받은 Title 캐릭터가 마스터 클라이언트인 경우에만 대미지가 적용
			photonView.RPC("OnDamage", PhotonTargets.MasterClient, (float)monsterData.damage, myTransform);
		}
		// The attack sound plays even when no damage was sent.
		monsterSoundFX.audio.PlayOneShot(monsterSoundFX.attack, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}
	
	// 사망
	protected override void Death()
	{
		// isDeath ends both loops, so Death runs only once.
		isDeath       = true;
		agent.Stop();
		agent.enabled = false;
		StartCoroutine("DestroyObject");
	}
	
	IEnumerator DestroyObject()
	{
		// Items drop immediately, before the five-second removal delay.
		GetComponent<DropItemList>().Drop();
		
		// 사망시 충돌 컬라이더 비활성
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = false;
		
		// 바로 파괴하지 않고 일정 시간 이후에 파괴
		yield return new WaitForSeconds(5.0f); 
		
		// PhotonNetwork.Destroy removes the object for all clients.
		PhotonNetwork.Destroy(gameObject);
	}
	
	// 대미지 받는 함수
	[PunRPC]
	public void TakeDamage(float damage, bool head, int sender, string objName)
	{
		// 사망시 대미지를 받지 않음
		if (monsterState == MonsterState.Death)
			return;
		
		// 대미지를 받으면서 찾았다는 플레그 설정
		alreadyFind    =  true;
		
		// 대미지 감소
		monsterData.health =  monsterData.health - damage;
		
		StartCoroutine(hitInteraction.TurnOn());
		hitDisplayText.ShowDamage(damage);
		
		// The early Death check ignores later hits, so kill and exp are credited only once per
		// titan.
		if (monsterData.health <= 0.0f)
		{
			// 체력이 0일 경우 사망 처리
			monsterData.health  = 0.0f;
			monsterState        = MonsterState.Death;
			Singleton<GameManager>.Instance.playDataRecord.kill++;
			Singleton<GameManager>.Instance.playDataRecord.exp += monsterData.exp;
			
			if (head) 
			{
				Singleton<GameManager>.Instance.ShowEffectFX("HeadShot");
				// 플레이 해드샷 기록
				Singleton<GameManager>.Instance.playDataRecord.actionHeadShotCnt++;
				// 머리에 타격을 받았을 경우 헤드샷 애니메이션
				anim.CrossFade(monsterAnimations.headshot);
			}
			else 
			{
				anim.CrossFade(monsterAnimations.death);
			}
			
			monsterSoundFX.audio.PlayOneShot(monsterSoundFX.death, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		}
	}
}
