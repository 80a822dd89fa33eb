using UnityEngine;
using System.Collections;

/// <summary>
/// Loops the money sprite through frames spriteName0 to spriteNameN at 0.05 seconds each. Two
/// delayTime waits separate consecutive runs.
/// </summary>
public class UiSpriteAnimMoney : UISpriteAnim 
{
	protected override IEnumerator PlayAnimation()
	{
		while(true)
		{
			yield return new WaitForSeconds(delayTime);
			
			// Inclusive bound, so lastIndex + 1 frames play each cycle.
			for(int i = 0; i <= lastIndex; ++i)
			{
				sprite.spriteName = spriteName + i.ToString();
				
				yield return new WaitForSeconds(0.05f);
			}
			
			yield return new WaitForSeconds(delayTime);
		}
	}
}
