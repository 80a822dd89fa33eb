/*
 * Base for sprite frame animations. It restarts the PlayAnimation coroutine each time it is
 * enabled, and subclasses override the frame loop.
 */
using UnityEngine;
using System.Collections;

public class UISpriteAnim : MonoBehaviour 
{
	public UISprite sprite;
	public string spriteName;
	public int lastIndex;
	public float delayTime;

	void OnEnable() 
	{
		// Started by name so each enable begins a fresh loop.
		StartCoroutine("PlayAnimation");
	}

	protected virtual IEnumerator PlayAnimation()
	{
		yield return null;
	}
}
