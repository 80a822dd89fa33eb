/*
 * Serializable stat bonus record with byte codes, a byte amount and a description string.
 */
using System;

[Serializable]
public class DefineAddStats {
	public byte statsType;
	public byte addType;
	public byte amount;
	public string desc;
};
