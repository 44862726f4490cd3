using UnityEngine;

/// <summary>
/// The game's named store of ints: each key is kept in PlayerPrefs under the store's name, so the
/// values survive a restart.
/// </summary>
public class CYVETOPrefs
{
	static string storeName;

	public static void Init(string name)
	{
		storeName = name;
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(storeName + "." + key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(storeName + "." + key, value);
	}
}
