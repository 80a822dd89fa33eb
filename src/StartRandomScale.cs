/*
 * On Awake, scales the object uniformly in X and Y by a random value between minValue and
 * maxValue. Z stays at 1.
 */
using System;
using UnityEngine;

public class StartRandomScale : MonoBehaviour
{
	public float minValue;
	public float maxValue;
	

	void Awake()
	{
		float val = UnityEngine.Random.Range (minValue, maxValue);
		this.transform.localScale = new Vector3 (val, val, 1);
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
