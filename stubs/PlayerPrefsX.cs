// Stand-in for the PlayerPrefsX plug-in: an array is stored in PlayerPrefs as one string, its values joined by "|".
using UnityEngine;

public class PlayerPrefsX
{
	public static void SetStringArray(string key, string[] values)
	{
		PlayerPrefs.SetString(key, string.Join("|", values));
	}
}
