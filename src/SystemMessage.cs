/*
 * Base for on-screen messages that destroy themselves after duration seconds or on demand through
 * Remove.
 */
using UnityEngine;
using System.Collections;

public class SystemMessage : MonoBehaviour 
{
	public float duration = 3.0f;

	public virtual IEnumerator AutoRemove()
	{
		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}

	public virtual void Remove()
	{
		// Stopping by name works only if AutoRemove was started by name, as the subclasses do.
		StopCoroutine("AutoRemove");
		Destroy(gameObject);
	}
}
