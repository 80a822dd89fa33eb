/*
 * Serializable consumable reference with obscured refValue and buyPrice, and obscured per-entry
 * arrays lv and price.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefConsume
{
	public ObscuredInt refValue;
	public ObscuredInt buyPrice;
	public ObscuredInt[] lv;
	public ObscuredInt[] price;
}
