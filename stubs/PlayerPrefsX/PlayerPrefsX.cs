// Stands in for the PlayerPrefsX script: a long kept in PlayerPrefs as its decimal text.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>0 when the key was never set.</summary>
	public static long GetLong(string key)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}
}
