// Stand-in for NGUI's Localization: the Resources "Localization" CSV table (KEY,<language>...) and the current language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static bool mLoaded;
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;
	static int mLanguageIndex = -1;

	/// <summary>The language columns of the table's header, in order.</summary>
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	/// <summary>
	/// The current language (the table's first one until set). Setting it reloads the table and
	/// relabels every active UILocalize; a language the table does not have is ignored.
	/// </summary>
	public static string language
	{
		get
		{
			Load();
			return mLanguage;
		}
		set
		{
			mLoaded = false;
			Load();
			int index = System.Array.IndexOf(mLanguages, value);
			if (index >= 0)
			{
				mLanguage = value;
				mLanguageIndex = index;
			}
			else if (mLanguages.Length > 0) Debug.LogWarning("Localization: unknown language '" + value + "'");
			else mLanguage = value;

			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>()) loc.Relabel();
		}
	}

	/// <summary>The text of key in the current language, or key itself when the table lacks it.</summary>
	public static string Get(string key)
	{
		Load();
		if (string.IsNullOrEmpty(key)) return key;
		string[] values;
		if (mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out values)
			&& mLanguageIndex < values.Length && !string.IsNullOrEmpty(values[mLanguageIndex]))
			return values[mLanguageIndex];
		return key;
	}

	static void Load()
	{
		if (mLoaded) return;
		mLoaded = true;
		mLanguages = new string[0];
		mDictionary = new Dictionary<string, string[]>();

		TextAsset asset = Resources.Load<TextAsset>("Localization");
		List<List<string>> rows = asset != null ? ParseCsv(asset.text) : new List<List<string>>();
		if (rows.Count > 0)
		{
			List<string> header = rows[0];
			mLanguages = header.GetRange(1, header.Count - 1).ToArray();
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
				string[] values = new string[mLanguages.Length];
				for (int i = 0; i < values.Length; i++) values[i] = i + 1 < row.Count ? row[i + 1] : "";
				mDictionary[row[0]] = values;
			}
		}

		// Keep the chosen language across reloads; the first column until one is chosen.
		mLanguageIndex = mLanguage != null ? System.Array.IndexOf(mLanguages, mLanguage) : -1;
		if (mLanguageIndex < 0 && mLanguages.Length > 0)
		{
			mLanguageIndex = 0;
			mLanguage = mLanguages[0];
		}
	}

	/// <summary>
	/// Rows of fields: comma-separated, LF or CRLF line ends, fields optionally in double quotes
	/// (which may hold commas and line breaks, with "" for a quote). Blank lines are skipped.
	/// </summary>
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool rowHasData = false;
		int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;

		for (int i = start; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else quoted = false;
				}
				else field.Append(c);
			}
			else if (c == '"')
			{
				quoted = true;
				rowHasData = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
				rowHasData = true;
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (rowHasData || field.Length > 0)
				{
					row.Add(field.ToString());
					rows.Add(row);
				}
				row = new List<string>();
				field.Length = 0;
				rowHasData = false;
			}
			else
			{
				field.Append(c);
				rowHasData = true;
			}
		}
		if (rowHasData || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
