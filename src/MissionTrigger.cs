/*
 * Empty MonoBehaviour: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class MissionTrigger : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
