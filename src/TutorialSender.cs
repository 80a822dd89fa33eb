/*
 * Trigger that starts tutorial step showIdx once, when a Player-tagged collider enters, then
 * deactivates itself; an unset showIdx of -1 destroys it in Awake.
 */
using UnityEngine;

public class TutorialSender : MonoBehaviour
{
	bool isStart;
	
	public int showIdx = -1;
	
	
	void TurnOn()
	{
		if(isStart) return;
		TutorialManager.Instance.Show(showIdx);
		isStart = true;
	}
	
	void Awake()
	{
		if(showIdx == -1)
		{
			 Debug.Log("Need Setting");
			 Destroy(gameObject);
		}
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
