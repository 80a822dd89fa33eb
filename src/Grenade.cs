/*
 * Throwable consumable. Using it plays the Use animation and then spawns the obj prefab at
 * throwPos after delayOffset seconds. On the owning client it also spends one bomb and refreshes
 * the HUD counters. A parallel coroutine waits for the Use clip to finish, then hands the item
 * back to the controller on the owner or hides it on other clients.
 */
using UnityEngine;
using System.Collections;

public class Grenade : Consume 
{
	public Transform throwPos;
	public float delayOffset = 0;

	public override void Hold()
	{
		base.Hold();
	}

	public override void UnHold()
	{
		base.UnHold();
	}

	public override void Use()
	{
		base.Use();
		// Both coroutines are started by name, so they run side by side and StopCoroutine can
		// target each one.
		StartCoroutine("UseCoroutine");
		StartCoroutine("AfterSetHandType");
	}
	
	private IEnumerator UseCoroutine()
	{
		audio.PlayOneShot(useSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
		yield return new WaitForSeconds(delayOffset);
		
		// Only the owning client changes inventory and HUD. Every client still spawns its own
		// thrown copy below.
		if(gameObject.GetPhotonView().isMine)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.bomb[0].amount--;
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[0].limitCount--;
			
			Singleton<GameManager>.Instance.UpdateConsumeInfo();
			Singleton<GameManager>.Instance.UpdateLimitConsumeInfo();
		}
		
		GameObject go = Instantiate(obj, throwPos.position, Quaternion.identity) as GameObject;
		go.GetComponent<ObjectExplode>().TurnOn(gameObject.GetPhotonView().owner, amount);
		
		// The copy is spawned with identity rotation, so its local axes match world axes and the
		// relative force points along throwPos.forward.
		go.GetComponent<Rigidbody>().AddRelativeForce(throwPos.forward * 600);
	}
	
	private IEnumerator AfterSetHandType()
	{
		yield return new WaitForSeconds(anim.GetClip("Use").length);
		
		if(this.gameObject.GetPhotonView().isMine) Singleton<GameManager>.Instance.controller.SetHandType(this);
		else gameObject.SetActive(false);
	}
}
