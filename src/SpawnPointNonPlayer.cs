/*
 * Exposes the non-player spawn transform statically; if several exist, the last one to wake wins.
 */
using UnityEngine;

public class SpawnPointNonPlayer : MonoBehaviour 
{
    public static Transform trans;

	void Awake()
	{
        trans = transform;
	}
}
