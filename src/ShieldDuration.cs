/*
 * Dims a shield material over time. Its brightness falls from 3 to 0 three seconds after updates
 * begin; at one second it is 2.
 */
using UnityEngine;

public class ShieldDuration : MonoBehaviour 
{
	public Material effect;
	
	private float time;

	void Update()
	{
		time += Time.deltaTime;

		float value = 3 - time;
		if (value <= 0)
		{
			value = 0;
		}

		effect.SetFloat("_Brightness", value);
	}
}
