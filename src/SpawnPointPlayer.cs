/*
 * Exposes the player spawn transform statically; if several exist, the last one to wake wins.
 */
using UnityEngine;

public class SpawnPointPlayer : MonoBehaviour 
{
    public static Transform trans;

	void Awake()
	{
        trans = transform;
	}
}
