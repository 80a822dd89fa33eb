/*
 * Serializable weapon reference; damage, distance, attackPerSec, clip and lv values use obscured
 * types, while the kick, HIP and timing floats are plain.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefWeapon
{
	public ObscuredInt damage;
	public ObscuredFloat distance;
	public ObscuredFloat attackPerSec;

	public ObscuredInt bulletPerClip;
	public ObscuredInt bulletLeft;

	public float kickUpside;
	public float kickSideways;
	public float baseHIP;
	public float maxHIP;
	public float increaseTime;
	public float decreaseTime;
	 
	public ObscuredInt[] lv;
}
