using UnityEngine;
using System.Collections;

/// <summary>
/// Loops the button sprite through frames spriteName0 to spriteNameN at 0.0375 seconds each. Two
/// delayTime waits separate consecutive runs.
/// </summary>
public class UISpriteAnimBtn : UISpriteAnim 
{
	protected override IEnumerator PlayAnimation()
	{
		while(true)
		{
			yield return new WaitForSeconds(delayTime);
			
			// Inclusive bound. Example: lastIndex 7 shows 8 frames in 0.3 seconds.
			for(int i = 0; i <= lastIndex; ++i)
			{
				sprite.spriteName = spriteName + i.ToString();
				
				yield return new WaitForSeconds(0.0375f);
			}
			
			yield return new WaitForSeconds(delayTime);
		}
	}
}
