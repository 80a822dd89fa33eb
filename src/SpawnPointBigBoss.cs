/*
 * Exposes the boss spawn transform statically; if several exist, the last one to wake wins.
 */
using UnityEngine;

public class SpawnPointBigBoss : MonoBehaviour 
{
    public static Transform trans;

	void Awake()
	{
        trans = transform;
	}
}
