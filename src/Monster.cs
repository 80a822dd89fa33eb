/*
 * Abstract base for monster components. It groups inspector-editable stats, animation clip names
 * and sound effects into serializable classes, and holds a state enum plus public flags that AI
 * code reads and writes. It declares abstract hooks for receiving targets, initializing, spawning
 * and acting in each state, and leaves it to subclasses when each hook runs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The attribute makes Unity add an AudioSource to the object, so monsterSoundFX.audio can be
/// pointed at it.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public abstract class Monster : MonoBehaviour {
	
	public enum MonsterState 
	{ 
		Idle = 0, Patrol, Chase, Attack, Death
	}
	
	[System.Serializable]
	public class MonsterData 
	{
		public ObscuredInt    exp;
		/// <summary>
		/// Private without SerializeField, so Unity neither serializes it nor shows it in the
		/// inspector, unlike the other stats.
		/// </summary>
		private ObscuredFloat maxHealth;
		public ObscuredFloat  health;
		public ObscuredFloat  damage;		
		public ObscuredInt    gold;
	}
	
	[System.Serializable]
	public class MonsterAnimations
	{
		public string spawn;
		public string idle;
		public string walk;
		public string run;
		public string attack;
		public string death;
		public string headshot;
	}
	
	[System.Serializable]
	public class MonsterSoundFX
	{
		public AudioSource audio;
		public AudioClip   attack;
		public AudioClip   death;
	}
	
	public MonsterData   monsterData;
	public MonsterAnimations monsterAnimations;
	public MonsterSoundFX    monsterSoundFX;
	
	[HideInInspector]
	public bool actionMode;
	[HideInInspector]
	public bool alreadyFind;
	
	/// <summary>
	/// Public, so outside code can read and set it as well as the subclass.
	/// </summary>
	public MonsterState monsterState;
	
	public abstract void SetTargets(System.Collections.Generic.List<Transform> targets);
	
    protected abstract void Initialize();
	
    protected abstract void Spawn();

    protected abstract void Idle();

    protected abstract void Patrol();

    protected abstract void Chase();

    protected abstract void Attack();

    protected abstract void Death();
}
