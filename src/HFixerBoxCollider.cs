/*
 * Resizes the attached BoxCollider's Y size to the screen-derived height on Awake, keeping X and
 * Z.
 */
using UnityEngine;

public class HFixerBoxCollider : SimpleHeightFixer 
{
	void Awake()
	{
		BoxCollider box = transform.GetComponent<BoxCollider>();
		Vector3 size = box.size;
		
		box.size = new Vector3(size.x, GetHeight(), size.z);
	}
}
