/*
 * Marks a spawn location with the number of the team it serves.
 */
using UnityEngine;

public class MultiPlaySpawnSpot : MonoBehaviour {

	public int teamId;
}
