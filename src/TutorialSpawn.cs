/*
 * Trigger that, on the first Player-tagged entry, has the GameManager's monsterGenerator spawn a
 * tutorial monster at each point with actionMode, then deactivates itself.
 */
using UnityEngine;

public class TutorialSpawn : MonoBehaviour
{
	bool isStart;
	
	public Transform[] point;

	public bool actionMode;
	
	
	void TurnOn()
	{
		if(isStart) return;

		int temp = point.Length;
		for(int i=0;i<temp;i++)
		{
			Singleton<GameManager>.Instance.monsterGenerator.SpawnTutorial(point[i], actionMode);
		}

		isStart = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			TurnOn();
			gameObject.SetActive(false);
		}
	}
}
