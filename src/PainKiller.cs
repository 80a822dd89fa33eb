/*
 * Healing consumable that follows Grenade's pattern. After delayOffset, the owning client spends
 * one medical item, updates the HUD, heals the player by amount and refreshes the health display.
 * Every client then plays the use sound. A parallel coroutine returns or hides the item once the
 * Use clip ends.
 */
using UnityEngine;
using System.Collections;

public class PainKiller : Consume 
{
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
		StartCoroutine("UseCoroutine");
		StartCoroutine("AfterSetHandType");
	}
	
	private IEnumerator UseCoroutine()
	{
		yield return new WaitForSeconds(delayOffset);
		
		// Only the owner changes inventory and health, so other clients show the effect without
		// healing anyone.
		if(gameObject.GetPhotonView().isMine)
		{
			Singleton<DataManager>.Instance.gameData.userInventory.medical[0].amount--;
			Singleton<GameManager>.Instance.panelUserControl.swapConsume[1].limitCount--;
			
			Singleton<GameManager>.Instance.UpdateConsumeInfo();
			Singleton<GameManager>.Instance.UpdateLimitConsumeInfo();
			
			OnHealth playerHealth = Singleton<GameManager>.Instance.player.GetComponent<OnHealth>();
			playerHealth.Healing(amount);
			Singleton<GameManager>.Instance.UpdateHealthInfo();
		}
		
		// The sound plays after the delay and the healing, unlike Grenade, which plays it before
		// waiting.
		audio.PlayOneShot(useSound, Singleton<DataManager>.Instance.gameOption.volumeSFX);
	}
	
	private IEnumerator AfterSetHandType()
	{
		yield return new WaitForSeconds(anim.GetClip("Use").length);
		
		if(this.gameObject.GetPhotonView().isMine) Singleton<GameManager>.Instance.controller.SetHandType(this);
		else gameObject.SetActive(false);
	}
}
