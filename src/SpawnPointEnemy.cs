/*
 * Records its own transform as an enemy spawn point, overwriting any inspector value on Awake.
 */
using UnityEngine;

public class SpawnPointEnemy : MonoBehaviour 
{
    public Transform trans;

	void Awake()
	{
        trans = transform;
	}
}
