/*
 * Records its own transform for defense-object spawning, overwriting any inspector value on Awake.
 */
using UnityEngine;

public class SpawnPointDefenseObject : MonoBehaviour 
{
    public Transform trans;

	void Awake()
	{
        trans = transform;
	}
}
