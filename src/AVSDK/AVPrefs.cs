using UnityEngine;
using System;

/// <summary>
/// PlayerPrefs for the values they cannot hold themselves (dates kept as ticks).
/// </summary>
public class AVPrefs
{
	public static DateTime GetDateTime(string key, DateTime defaultValue)
	{
		long ticks;
		if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), out ticks))
		{
			return new DateTime(ticks);
		}
		return defaultValue;
	}

	public static void SetDateTime(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, value.Ticks.ToString());
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static void Commit()
	{
		Save();
	}
}
