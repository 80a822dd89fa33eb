/*
 * Splits a CSV TextAsset into lines and passes each line's comma-split tokens to a callback. The
 * first line is skipped as a header.
 */
using UnityEngine;

public class SimpleCSV
{
	public static void Load(TextAsset csv, AddDictionary method)
	{
		string[] lines = csv.text.Split('\n');
		string[] tokens = null;
		
		// Starting at 1 skips the header. A trailing newline yields a final call with one empty
		// token.
		for( int i = 1; i < lines.Length; i++ )
		{
			tokens = lines[i].Split(',');
            method(tokens);
		}
	}
}
