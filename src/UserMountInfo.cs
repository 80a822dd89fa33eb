/*
 * Serializable record of one int per equipment slot, all zero at start, plus a two-element consume
 * array.
 */
using System;

[Serializable]
public class UserMountInfo {
	public int primary = 0;
	public int secondary = 0;
	public int melee = 0;
	public int head = 0;
	public int face = 0;
	public int back = 0;
	public int foot = 0;
	public int skin = 0;
	public int[] consume = new int[2];
}
