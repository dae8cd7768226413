// Stand-in for Unity's engine (PlayerPrefs, kept in one file), written for this project.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;
public static class PlayerPrefs {
	internal static string path;
	// Each value is prefixed with its kind: i (int), f (float), s (string).
	internal static Dictionary<string, string> d;
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	static Dictionary<string, string> D => d ??= File.Exists(Host.PlayerPrefsPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PlayerPrefsPath)) : new();

	static string Get(string key, char kind) => D.TryGetValue(key, out var v) && v[0] == kind ? v[1..] : null;
	/// <summary>
	/// Every set writes the whole file at once here, while Unity keeps changes in memory until Save
	/// is called or the application quits.
	/// </summary>
	static void Put(string key, string value) { D[key] = value; Save(); }

	public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, inv) : defaultValue;
	public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, inv) : defaultValue;
	public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
	public static void SetInt(string key, int value) => Put(key, "i" + value.ToString(inv));
	public static void SetFloat(string key, float value) => Put(key, "f" + value.ToString(inv));
	public static void SetString(string key, string value) => Put(key, "s" + value);
	public static bool HasKey(string key) => D.ContainsKey(key);
	public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
	public static void DeleteAll() { D.Clear(); Save(); }
	public static void Save() {
		var f = Path.GetFullPath(Host.PlayerPrefsPath);
		Directory.CreateDirectory(Path.GetDirectoryName(f));
		var t = f + System.Environment.ProcessId;
		File.WriteAllText(t, JsonSerializer.Serialize(D));
		File.Move(t, f, true);
	}
}
