/*
 * Serializable class that declares no fields, so it carries no data.
 */
using System;

[Serializable]
public class UserWeaponScroll {
	//User Info/////////////////////////////////////
	
}
