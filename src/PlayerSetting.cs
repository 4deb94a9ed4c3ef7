using UnityEngine;

/// <summary>
/// Saved settings over PlayerPrefs.
/// </summary>
public static class PlayerSetting
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt (key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}
}
