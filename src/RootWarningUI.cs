/*
 * Publishes this object's transform through a static field so other code can reach it without a
 * reference.
 */
using UnityEngine;

public class RootWarningUI : MonoBehaviour 
{
	public static Transform tr;

	void Awake()
	{
		tr = transform;
	}
}
