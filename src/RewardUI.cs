/*
 * Shows a reward's amount together with a sprite for its currency type.
 */
using UnityEngine;

public class RewardUI : MonoBehaviour 
{
	public enum RewardType { Gold = 1, Gem = 2 }

	public UISprite spriteRewardType;
	public UILabel labelAmount;

	public void Initialize(byte rewardType, int amount)
	{
		// Only the Gold value selects "buyType_1"; every other byte, including unknown ones, falls
		// through to "buyType_2".
		if ((int)RewardType.Gold == rewardType)
		{
			this.spriteRewardType.spriteName = "buyType_1";
		}
		else
		{
			this.spriteRewardType.spriteName = "buyType_2";
		}
		this.labelAmount.text = amount.ToString();
	}
}
