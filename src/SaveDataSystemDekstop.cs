/*
 * Saves booleans, numbers and string dictionaries in PlayerPrefs: booleans as the ints 1 and 0,
 * and each dictionary as one JSON string under its id. The IfLower and IfHigher setters write when
 * the key is absent or the new value beats the stored one. init reports ready right after the base
 * init.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Keeps the saved data in PlayerPrefs; every read goes to PlayerPrefs, so nothing is cached.
/// </summary>
public class SaveDataSystemDekstop : AbstractSaveDataSystem
{
	public override void init ()
	{
		base.init ();
		fireOnReady ();
	}

	public override void setBoolean (string id, bool value)
	{
		PlayerPrefs.SetInt (id, value ? 1 : 0);
	}

	public override bool getBoolean (string id)
	{
		// Any stored int other than 1 reads as false.
		return PlayerPrefs.GetInt (id, 0) == 1;
	}

	public override void setFloatIfLower (string id, float value)
	{
		// HasKey is checked first because getFloat gives -1 for a missing key; without the check,
		// setFloatIfLower with 5 on an empty key would store nothing.
		if (!PlayerPrefs.HasKey (id) || value < getFloat (id)) {
			setFloat (id, value);
		}
	}

	public override void setFloatIfHigher (string id, float value)
	{
		if (!PlayerPrefs.HasKey (id) || value > getFloat (id)) {
			setFloat (id, value);
		}
	}

	public override void setFloat (string id, float value)
	{
		PlayerPrefs.SetFloat (id, value);
	}

	public override float getFloat (string id)
	{
		// A missing key reads as -1, as it does in getInt.
		return PlayerPrefs.HasKey (id) ? PlayerPrefs.GetFloat (id) : -1;
	}

	public override void setIntIfLower (string id, int value)
	{
		if (!PlayerPrefs.HasKey (id) || value < getInt (id)) {
			setInt (id, value);
		}
	}

	public override void setIntIfHigher (string id, int value)
	{
		if (!PlayerPrefs.HasKey (id) || value > getInt (id)) {
			setInt (id, value);
		}
	}

	public override void setInt (string id, int value)
	{
		PlayerPrefs.SetInt (id, value);
	}

	public override int getInt (string id)
	{
		return PlayerPrefs.GetInt (id, -1);
	}

	public override void delete (string key)
	{
		PlayerPrefs.DeleteKey (key);
	}

	public override void setDictionary (string id, Dictionary<string, string> data)
	{
		PlayerPrefs.SetString (id, JsonSerializer.Serialize (data));
	}

	public override Dictionary<string, string> getDictionary (string id)
	{
		if (!PlayerPrefs.HasKey (id)) {
			return new Dictionary<string, string> ();
		}
		return JsonSerializer.Deserialize<Dictionary<string, string>> (PlayerPrefs.GetString (id));
	}

	public override void setDictionaryValue (string id, string key, string data, bool overwrite = true)
	{
		// Reads, changes and writes back the whole dictionary, so each call serializes every entry
		// again.
		Dictionary<string, string> dictionary = getDictionary (id);
		// With overwrite false, an existing key keeps its value and nothing is written.
		if (!overwrite && dictionary.ContainsKey (key)) {
			return;
		}
		dictionary [key] = data;
		setDictionary (id, dictionary);
	}
}
