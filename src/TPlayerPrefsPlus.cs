using UnityEngine;

/// <summary>
/// String settings kept in PlayerPrefs.
/// </summary>
public class TPlayerPrefsPlus
{
	/// <summary>
	/// Returns _default_value when the key was never saved.
	/// </summary>
	public static string GetString(string _key, string _default_value)
	{
		return PlayerPrefs.GetString(_key, _default_value);
	}

	public static void SetString(string _key, string _value)
	{
		PlayerPrefs.SetString(_key, _value);
	}
}
