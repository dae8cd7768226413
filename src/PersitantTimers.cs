using System;
using UnityEngine;

/// <summary>
/// Time stamps saved in PlayerPrefs, measured on the real clock across runs.
/// </summary>
public static class PersitantTimers {

	public static float getPassedSeconds(string key) {
		// A key never reset counts as long passed.
		if (!PlayerPrefs.HasKey(key)) return float.MaxValue;
		return (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString(key))).TotalSeconds;
	}

	public static void resetCounter(string key) {
		PlayerPrefs.SetString(key, DateTime.UtcNow.Ticks.ToString());
	}
}
