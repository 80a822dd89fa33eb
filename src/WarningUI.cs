/*
 * Plays a short flicker on two UISprite components and then destroys its own GameObject. Start
 * runs as a coroutine: each step sets a noise frame and a monster frame through UpdateSprite, then
 * waits before the next. spriteNameNoise needs at least three names and spriteNameMonster at least
 * four, or an index throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarningUI : MonoBehaviour
{
	public UISprite noise;
	public UISprite monster;
	public List<string> spriteNameNoise = new List<string>();
	public List<string> spriteNameMonster = new List<string>();
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so each wait spreads the steps over frames
	/// and does not block.
	/// </summary>
	private IEnumerator Start()
	{
		UpdateSprite(noise, spriteNameNoise[0]);
		UpdateSprite(monster, spriteNameMonster[0]);
		yield return new WaitForSeconds(0.1f);
		
		// The noise sprite cycles frames 0, 1, 2 in strict order at every step, while the monster
		// frames follow an irregular order.
		UpdateSprite(noise, spriteNameNoise[1]);
		UpdateSprite(monster, spriteNameMonster[1]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[2]);
		UpdateSprite(monster, spriteNameMonster[2]);
		yield return new WaitForSeconds(0.1f);

		UpdateSprite(noise, spriteNameNoise[0]);
		// Passing true hides the monster for this step only; the next call without hide turns it
		// back on.
		UpdateSprite(monster, spriteNameMonster[0], true);
		yield return new WaitForSeconds(0.1f);		
		
		UpdateSprite(noise, spriteNameNoise[1]);
		UpdateSprite(monster, spriteNameMonster[3]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[2]);
		UpdateSprite(monster, spriteNameMonster[0]);
		yield return new WaitForSeconds(0.1f);

		UpdateSprite(noise, spriteNameNoise[0]);
		UpdateSprite(monster, spriteNameMonster[1]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[1]);
		UpdateSprite(monster, spriteNameMonster[3]);
		// This step and the final one wait 0.2 seconds, twice as long as the others.
		yield return new WaitForSeconds(0.2f);

		UpdateSprite(noise, spriteNameNoise[2]);
		UpdateSprite(monster, spriteNameMonster[0]);
		yield return new WaitForSeconds(0.1f);

		UpdateSprite(noise, spriteNameNoise[0]);
		UpdateSprite(monster, spriteNameMonster[1]);
		yield return new WaitForSeconds(0.1f);		
		
		UpdateSprite(noise, spriteNameNoise[1]);
		UpdateSprite(monster, spriteNameMonster[2]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[2]);
		UpdateSprite(monster, spriteNameMonster[0], true);
		yield return new WaitForSeconds(0.1f);

		UpdateSprite(noise, spriteNameNoise[0]);
		UpdateSprite(monster, spriteNameMonster[3]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[1]);
		UpdateSprite(monster, spriteNameMonster[0]);
		yield return new WaitForSeconds(0.1f);

		UpdateSprite(noise, spriteNameNoise[2]);
		UpdateSprite(monster, spriteNameMonster[1]);
		yield return new WaitForSeconds(0.1f);
		
		UpdateSprite(noise, spriteNameNoise[0]);
		UpdateSprite(monster, spriteNameMonster[3]);
		yield return new WaitForSeconds(0.2f);
		
		// The whole sequence runs about 1.8 seconds: fourteen steps of 0.1 plus two of 0.2.
		Destroy (gameObject);
	}
	
	/// <summary>
	/// The name is set in every case, even while hidden; the sprite is turned on again only when
	/// hide is false and it is currently off.
	/// </summary>
	private void UpdateSprite(UISprite target, string name, bool hide = false)
	{
		if(hide) target.enabled = false;
		else if(!target.enabled) target.enabled = true;
		
		target.spriteName = name;
	}
}
