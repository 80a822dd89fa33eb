/*
 * Destroys its GameObject three seconds after the component starts.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour 
{
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(3);
		
		Destroy(this.gameObject);
	}
}
