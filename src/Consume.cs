/*
 * Base for held consumable items: holding shows the object, releasing hides it, and using it plays
 * the "Use" animation clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animation))]
public class Consume : MonoBehaviour 
{
	public GameObject obj;
	/// <summary>
	/// Value handed on by subclasses, such as explosion strength or amount healed.
	/// </summary>
	public int amount = 0;
	
	public Animation anim;
	
	public AudioClip useSound;
	public AudioSource audio;
	
	public virtual void Hold()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void UnHold()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Use()
	{
		anim.Play("Use");
	}
}
