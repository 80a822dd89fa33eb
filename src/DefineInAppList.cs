/*
 * Serializable store product record; price and priceAmountMicros are stored as strings, not as
 * numbers.
 */
using System;

[Serializable]
public class DefineInAppList {
	public byte storeType;
	public byte slotNum;
	public string productIdentifiers;
	public int amount;
	public int bonus;

	public string currencyCode;
	public string price;
	public string priceAmountMicros;

	public string objName;	
};
