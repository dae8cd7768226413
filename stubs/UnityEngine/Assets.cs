// Stand-in for Unity's engine (Application, Resources, ScriptableObject, TextAsset), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine;
public static class Application {
	public static string loadedLevelName { get; internal set; } = "";
	/// <summary>
	/// Always true here, while Unity reports false in edit mode.
	/// </summary>
	public static bool isPlaying => true;
	public static void LoadLevel(string name) { if (Host.inFrame) Host.level = name; else Host.Load(name); }
}

public static class Resources {
	internal static Dictionary<string, Object> cache = new();
	static readonly JsonSerializerOptions options = new() { IncludeFields = true };

	public static T Load<T>(string path) where T : Object => Load(path) as T;
	public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
	/// <summary>
	/// Only .json and .txt files under the build's Resources folder load here, each cached by path,
	/// where Unity loads any asset type.
	/// </summary>
	public static Object Load(string path) {
		if (cache.TryGetValue(path, out var o)) return o;
		var f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		if (File.Exists(f + ".json")) {
			var json = JsonNode.Parse(File.ReadAllText(f + ".json")).AsObject();
			var type = ScriptableObject.FindType((string)json["$type"]);
			json.Remove("$type");
			o = type == null ? null : (Object)json.Deserialize(type, options);
		} else if (File.Exists(f + ".txt")) o = new TextAsset(File.ReadAllText(f + ".txt"));
		if (o == null) return null;
		o.name = Path.GetFileName(path);
		return cache[path] = o;
	}
}

public class ScriptableObject : Object {
	public static ScriptableObject CreateInstance(string className) => FindType(className) is Type t ? CreateInstance(t) : null;
	public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

	internal static Type FindType(string name) {
		foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			if (a.GetType(name) is Type t) return t;
		return null;
	}
}

public class TextAsset : Object {
	public TextAsset(string text) { this.text = text; }
	public string text { get; }
}
