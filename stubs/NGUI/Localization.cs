// Stand-in for NGUI's Localization: reads the TextAsset Resources "Localization", a CSV whose
// header is `KEY,<language>,<language>...` (quoted fields may hold commas, "" quotes, new lines).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static bool mLoaded;
	static string[] mLanguages;
	static string mLanguage;
	static readonly Dictionary<string, List<string>> mDict = new Dictionary<string, List<string>>();
	static Localization() { Engine.Resetting += () => { mLoaded = false; mLanguages = null; mLanguage = null; mDict.Clear(); }; }

	// Languages from the header after KEY; null when there is no file.
	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	// Defaults to the file's first language.
	public static string language { get { Load(); return mLanguage; } set { Load(); mLanguage = value; } }

	// The value in the current language; a missing key (or language) gives the key itself.
	public static string Get(string key)
	{
		Load();
		List<string> row;
		int i = mLanguages == null ? -1 : System.Array.IndexOf(mLanguages, mLanguage);
		if (i < 0 || !mDict.TryGetValue(key, out row) || i + 1 >= row.Count) return key;
		return row[i + 1];
	}

	static void Load()
	{
		if (mLoaded) return;
		mLoaded = true;
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		if (mLanguage == null && mLanguages.Length > 0) mLanguage = mLanguages[0];
		for (int r = 1; r < rows.Count; r++)
			if (rows[r][0].Length > 0) mDict[rows[r][0]] = rows[r];
	}

	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
			else if (c == '\n') { row.Add(field.ToString()); field.Clear(); rows.Add(row); row = new List<string>(); }
			else if (c != '\r' && c != '\uFEFF') field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}
