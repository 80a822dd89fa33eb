/*
 * Runs a one-shot level event. Timer mode starts it on Start, and Enter mode starts it when an
 * object tagged Player enters the trigger. By type, it then spawns monsters at each child
 * transform in turn, spawns a big boss at its own transform, or spawns the first configured field
 * item. It deactivates itself after the enemy and item cases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventGenerator : MonoBehaviour
{
    /// <summary>
    /// Serialized so the targets can be set in the inspector; only the first entry is read, by the
    /// field item event.
    /// </summary>
    [Serializable]
    public class ActionOption
    {
        public GameObject[] targets;
    }

    public enum ActionType
    {
        EnemySpawn,
        BigBossSpawn,
        FieldItem,
        None
    }

    public enum ActionMode
    {
        Enter,
        Once,
        Loop,
        Timer,
        Counter,
        None
    }

    public ActionOption actionOption = null;
    public ActionType actionType = ActionType.None;
    public ActionMode actionMode = ActionMode.None;

    private bool isStart = false;

	void Awake()
    {
        // These only warn: with type None the event is marked started but runs nothing, and with
        // mode None it never starts.
        if (actionType == ActionType.None) {
            Debug.LogWarning("EvnetGenerator 의 actionType 이 설정되지 않았습니다.");
        }
        if (actionMode == ActionMode.None) {
            Debug.LogWarning("EvnetGenerator 의 actionMode 이 설정되지 않았습니다.");
        }
	}

    void Start()
    {
        if (actionMode == ActionMode.Timer) {
            EventStart();
        }   
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && actionMode == ActionMode.Enter) {
            EventStart();
        }
    }

    void Update()
    {
    
    }

    void EventStart()
    {
        // The flag keeps the event to a single run even if the player enters the trigger again.
        if(isStart == true) {
			return;
        }

        if (actionType == ActionType.EnemySpawn) {
            StartCoroutine("CallEnemySpawn");
        }
        else if (actionType == ActionType.BigBossSpawn) {
            StartCoroutine("CallBigBossSpawn");
        }
        else if (actionType == ActionType.FieldItem) {
            StartCoroutine("CallFieldItem");
        }

        isStart = true;
    }

	IEnumerator CallEnemySpawn()
	{
		// Each child is a spawn point; spawns are separated by random waits of 0 to 1 second, and
		// the object is deactivated only after the last one.
		int count = transform.childCount;
		int i = 0;
		while (i < count){
			Singleton<GameManager>.Instance.MonsterSpawn(transform.GetChild(i), false);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 1.0f));
			i++;
		}
		gameObject.SetActive(false);
    }

    IEnumerator CallBigBossSpawn()
    {
        // Unlike the per-child spawns, this passes true and the generator's own transform.
        Singleton<GameManager>.Instance.MonsterSpawn(transform, true);
        yield return null;
    }

    IEnumerator CallFieldItem()
    {
        // Needs at least one entry in actionOption.targets.
        Singleton<GameManager>.Instance.FieldItemSpawn(actionOption.targets[0], transform);
        yield return null;

        gameObject.SetActive(false);
    }
}
