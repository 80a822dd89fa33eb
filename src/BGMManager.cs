/*
 * Plays background music through one AudioSource and ramps its volume by coroutines over fadeTime
 * seconds. Each ramp reads the stored option volumeBGM when it runs, so fades end at the player's
 * current setting. FadeIn and CrossInOut first stop any running SoundFade by name, so a new ramp
 * does not fight an old one.
 */
using UnityEngine;
using System.Collections;

public class BGMManager : Singleton<BGMManager> {

	public AudioSource audio;

	public AudioClip BGM_GameMain;
	public AudioClip BGM_Tutorial;
	public AudioClip[] BGM_InGame;
	public AudioClip[] BGM_Multi;

	/// <summary>
	/// Seconds for one full ramp; step is its reciprocal, so with 4.0 each frame advances i by
	/// deltaTime / 4.
	/// </summary>
	public float fadeTime = 4.0f;

	public enum Fade { In, Out }

	public void SetVolumeBGM() {
		audio.volume = Singleton<DataManager>.Instance.gameOption.volumeBGM;
	}

	public void Play(AudioClip clip) {
		audio.clip = clip;
		audio.Play();
	}

	public void FadeIn() {
		StopCoroutine("SoundFade");
		StartCoroutine("SoundFade", Fade.In);
	}

	public void FadeOut() {
		StartCoroutine("SoundFade", Fade.Out);
	}

	public void CrossInOut(AudioClip from, AudioClip to) {
		StopCoroutine("SoundFade");
		StartCoroutine(SoundCross(from, to));
	}

	IEnumerator SoundFade(Fade type) {
		float start = type == Fade.In ? 0.0f : Singleton<DataManager>.Instance.gameOption.volumeBGM;
		float end = type == Fade.In ? Singleton<DataManager>.Instance.gameOption.volumeBGM : 0.0f;
		float i = 0.0f;
		float step = 1.0f / fadeTime;
		// i climbs from 0 past 1 by step × deltaTime per frame; Lerp clamps its factor at 1, so
		// the last pass sets exactly the end volume.
		while (i <= 1.0f) {
			i += step * Time.deltaTime;
			audio.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		if(type == Fade.Out) {
			audio.Stop();
		}
		yield break;
	}

	IEnumerator SoundCross(AudioClip from, AudioClip to) {
		// When from is null, the clip already playing is the one faded out.
		if(from != null) {
			audio.clip = from;
			audio.Play();
		}
		float i = 0.0f;
		float step = 1.0f / fadeTime;
		while (i <= 1.0f) {
			i += step * Time.deltaTime;
			audio.volume = Mathf.Lerp(Singleton<DataManager>.Instance.gameOption.volumeBGM, 0.0f, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		// The to clip starts only after the from clip has faded to zero, so the two never sound
		// together.
		audio.clip = to;
		audio.Play();
		i = 0.0f;
		while (i <= 1.0f) {
			i += step * Time.deltaTime;
			audio.volume = Mathf.Lerp(0.0f, Singleton<DataManager>.Instance.gameOption.volumeBGM, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		yield break;
	}
}
