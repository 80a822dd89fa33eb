/*
 * Feeds hand-written CSV text through SimpleCSV.Load into a DBTableManager's row parsers, picked
 * by method name. The tests check parsed fields, culture-independent decimals, and the exceptions
 * thrown for duplicate keys and short level lists.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class TableTests
{
	static AddDictionary Parser(DBTableManager dbt, string method)
	{
		// Binds the named parser to this instance, so rows fill dbt's dictionaries.
		return (AddDictionary)Delegate.CreateDelegate(typeof(AddDictionary), dbt, method);
	}

	static DBTableManager Empty()
	{
		Play.Fresh();
		return new GameObject("tables").AddComponent<DBTableManager>();
	}

	[Fact]
	public void AWeaponRowIsParsedIntoItsFields()
	{
		DBTableManager dbt = Empty();
		// The first line is a header and is skipped. The thirteenth field, 10, is the level count,
		// and the ten values 0 to 9 follow it.
		SimpleCSV.Load(new TextAsset("header\n10010301,12,50.5,8,30,120,1,0.5,2,6,0.2,0.4,10,0,1,2,3,4,5,6,7,8,9"), Parser(dbt, "AddDictionaryRefWeapon"));
		RefWeapon w = dbt.refWeapon[10010301];
		Assert.Equal(12, (int)w.damage);
		Assert.Equal(50.5f, (float)w.distance);
		Assert.Equal(30, (int)w.bulletPerClip);
		Assert.Equal(120, (int)w.bulletLeft);
		Assert.Equal(0.4f, (float)w.decreaseTime);
		Assert.Equal(10, w.lv.Length);
		Assert.Equal(9, (int)w.lv[9]);
	}

	[Fact]
	public void DecimalsReadTheSameOnACommaDecimalDevice()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma. The tables load under it during the wait, and the
		// finally block restores the culture even if that fails.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Play.Fresh(); Play.Do("wait 0.1"); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(1.2f, (float)DBTableManager.Instance.refWeapon[10010201].attackPerSec);
		Assert.Equal(1.5f, (float)DBTableManager.Instance.defineDifficult[2].attack);
	}

	[Fact]
	public void ADuplicateKeyThrows()
	{
		DBTableManager dbt = Empty();
		string row = "\n1,0.5,0.5,1,1";
		Assert.Throws<ArgumentException>(() => SimpleCSV.Load(new TextAsset("h" + row + row), Parser(dbt, "AddDictionaryDefineDifficult")));
	}

	[Fact]
	public void ALevelListShorterThanTenThrows()
	{
		DBTableManager dbt = Empty();
		// The level count is 5 while ten values follow, so loading throws.
		Assert.Throws<IndexOutOfRangeException>(() => SimpleCSV.Load(new TextAsset("header\n1,1,1,1,1,1,1,1,1,1,1,1,5,0,1,2,3,4,5,6,7,8,9"), Parser(dbt, "AddDictionaryRefWeapon")));
	}
}
