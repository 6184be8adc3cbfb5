// Replacement of the PlayerPrefsX helper script: vectors and int arrays kept in PlayerPrefs as
// comma-separated strings (invariant culture) under the key.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static bool SetVector3(string key, Vector3 v)
	{
		PlayerPrefs.SetString(key, v.x.ToString(Inv) + "," + v.y.ToString(Inv) + "," + v.z.ToString(Inv));
		return true;
	}

	// A missing key gives Vector3.zero.
	public static Vector3 GetVector3(string key)
	{
		string s = PlayerPrefs.GetString(key);
		if (s.Length == 0) return Vector3.zero;
		string[] p = s.Split(',');
		return new Vector3(float.Parse(p[0], Inv), float.Parse(p[1], Inv), float.Parse(p[2], Inv));
	}

	public static bool SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
		return true;
	}

	// A missing key gives defaultSize entries of defaultValue.
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		string s = PlayerPrefs.GetString(key);
		if (s.Length == 0) { int[] a = new int[defaultSize]; Array.Fill(a, defaultValue); return a; }
		return Array.ConvertAll(s.Split(','), x => int.Parse(x, Inv));
	}
}
