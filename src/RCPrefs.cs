using UnityEngine;

/// <summary>
/// Typed preferences, some of them pushed from remote configuration. Values are kept as plain
/// PlayerPrefs entries under their key; a missing key gives the default the caller passes.
/// </summary>
public class RCPrefs
{
	#region Int

	public static int GetEncryptedInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetEncryptedInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	#endregion

	#region Float and string

	public static float GetEncryptedFloat(string key)
	{
		return PlayerPrefs.GetFloat(key, 0f);
	}

	public static void SetEncryptedFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static string GetEncryptedString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	#endregion
}
