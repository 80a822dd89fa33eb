/*
 * Serializable player inventory with one fixed-size array per equipment slot and primary weapons
 * split further by class. New arrays hold only null elements, so an entry must be created before
 * its fields are read, and indexes run 0 to 31 or 0 to 63.
 */
using System;

[Serializable]
public class UserInventory
{
	public InvenPrimary	primary = new InvenPrimary();
	public InvenWeapon[] 	secondary = new InvenWeapon[32];
	public InvenWeapon[] 	melee = new InvenWeapon[32];
	public InvenDefense[] 	head = new InvenDefense[64];
	public InvenDefense[] 	face = new InvenDefense[64];
	public InvenDefense[] 	back = new InvenDefense[64];
	public InvenDefense[] 	foot = new InvenDefense[64];
	public InvenSkin[]		skin = new InvenSkin[64];
	public InvenConsume[]	bomb = new InvenConsume[32];
	public InvenConsume[]	medical = new InvenConsume[32];
}

/// <summary>
/// Five primary weapon classes with 32 slots each, also null until they are filled.
/// </summary>
[Serializable]
public class InvenPrimary
{
	public InvenWeapon[] shotgun = new InvenWeapon[32];
	public InvenWeapon[] subMachinegun = new InvenWeapon[32];
	public InvenWeapon[] rifle = new InvenWeapon[32];
	public InvenWeapon[] machinegun = new InvenWeapon[32];
	public InvenWeapon[] special = new InvenWeapon[32];
}
