/*
 * Serializable table of twenty ObscuredByte values in two parallel runs, up1 to up10 and dw1 to
 * dw10; each value is a byte, so it stays within 0 to 255.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RefScroll
{
	public ObscuredByte up1;
	public ObscuredByte up2;
	public ObscuredByte up3;
	public ObscuredByte up4;
	public ObscuredByte up5;
	public ObscuredByte up6;
	public ObscuredByte up7;
	public ObscuredByte up8;
	public ObscuredByte up9;
	public ObscuredByte up10;
	public ObscuredByte dw1;
	public ObscuredByte dw2;
	public ObscuredByte dw3;
	public ObscuredByte dw4;
	public ObscuredByte dw5;
	public ObscuredByte dw6;
	public ObscuredByte dw7;
	public ObscuredByte dw8;
	public ObscuredByte dw9;
	public ObscuredByte dw10;
}
