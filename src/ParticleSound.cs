/*
 * Plays one clip once on start, at the sound-effects volume from DataManager's game options.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class ParticleSound : MonoBehaviour
{
	public AudioSource audio;
	public AudioClip sound;


	// Use this for initialization
	IEnumerator Start ()
	{
		audio.PlayOneShot(sound, Singleton<DataManager>.Instance.gameOption.volumeSFX);

		yield return null;
	}
}
