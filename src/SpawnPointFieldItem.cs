/*
 * Records its own transform as a field-item spawn point, overwriting any inspector value on Awake.
 */
using UnityEngine;

public class SpawnPointFieldItem : MonoBehaviour {

	public Transform trans;

	void Awake()
	{
		trans = transform;
	}
}
