// Stand-in for Unity's engine (the player loop: frames, messages, invokes, coroutines, scenes), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;
public static class Host {
	internal static List<GameObject> all = new();
	internal static List<Object> doomed = new();
	internal static List<Inv> invokes = new();
	internal static List<Coroutine> routines = new();
	static Dictionary<string, Action> scenes = new();
	static Dictionary<(Type, string), MethodInfo> messages = new();
	static int building;
	internal static bool inFrame;
	internal static string level;
	internal static double now, levelStart;
	internal static event Action<float> Tick;
	internal static event Action Resetting;
	internal const BindingFlags Any = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static string PlayerPrefsPath {
		get => PlayerPrefs.path ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is { Length: > 0 } f ? f
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/unity-standin/PlayerPrefs.txt");
		set { PlayerPrefs.path = value; PlayerPrefs.d = null; }
	}

	public static void Reset() {
		foreach (var g in all) foreach (var o in g.comps.Prepend<Object>(g)) o.dead = true;
		all.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear(); scenes.Clear(); Resources.cache.Clear();
		(PlayerPrefs.d, level, building, inFrame, now, levelStart) = (null, null, 0, false, 0, 0);
		(Time.deltaTime, Time.frameCount, Application.loadedLevelName) = (0, 0, "");
		Resetting?.Invoke();
	}

	public static void RegisterScene(string name, Action build) => scenes[name] = build;

	public static void Build(Action build) {
		building++;
		try { build(); } finally { building--; }
		if (building == 0)
			foreach (var g in all.ToArray()) if (g.transform.p == null) Refresh(g);
	}

	public static GameObject MakePrefab(GameObject go) {
		foreach (var c in go.GetComponentsInChildren<Component>(true)) (c.go.asset, c.live) = (true, false);
		return go;
	}

	/// <summary>
	/// Each frame sends only Start and Update, with no FixedUpdate or LateUpdate as Unity's loop
	/// has. Invokes, coroutines and tweens then run in that order.
	/// </summary>
	public static void Step(float deltaTime = 1 / 60f) => Frame(() => {
		(Time.frameCount, Time.deltaTime, now) = (Time.frameCount + 1, deltaTime, now + deltaTime);
		var cs = all.ToArray().SelectMany(g => g.comps.ToArray()).ToArray();
		foreach (var c in cs) if (c.live && !c.started) { c.started = true; Send(c, "Start"); }
		Send(cs.Where(c => c.live && c.started), "Update");
		foreach (var i in invokes.OrderBy(i => i.due).ToArray())
			if (i.b.dead) invokes.Remove(i);
			else if (now + 1e-5 >= i.due && invokes.Contains(i)) {
				if (i.rate > 0) i.due += i.rate;
				else invokes.Remove(i);
				Send(i.b, i.n);
			}
		foreach (var r in routines.ToArray()) r.Resume();
		Tick?.Invoke(deltaTime);
	});

	public static void Run(float seconds, float deltaTime = 1 / 60f) {
		for (var end = now + seconds - 1e-5; now < end;) Step(deltaTime);
	}

	public static void Click(GameObject go) {
		// Reaches the object's components whether or not it has a collider, which Unity needs
		// before it sends OnMouseUpAsButton.
		if (go && go.activeInHierarchy) Frame(() => Send(go.comps.ToArray().Where(c => c.live), "OnMouseUpAsButton"));
	}

	/// <summary>
	/// Only sends OnApplicationQuit and disables or destroys nothing afterwards, unlike Unity,
	/// which follows with OnDisable and OnDestroy.
	/// </summary>
	public static void Quit() {
		Send(all.ToArray().Where(g => !g.asset && g.activeInHierarchy).SelectMany(g => g.comps.ToArray()).Where(c => c.awoken), "OnApplicationQuit");
	}

	public static void SetField(object target, string field, object value) {
		for (var t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(field, Any);
			if (f == null) continue;
			f.SetValue(target, value == null || f.FieldType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, f.FieldType));
			return;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	// A frame's messages; destroys and a level load wait for its end.
	static void Frame(Action body) {
		inFrame = true;
		try { body(); } finally { inFrame = false; }
		foreach (var o in doomed.ToArray()) Kill(o);
		doomed.Clear();
		if (level is string n) {
			level = null;
			Load(n);
		}
	}

	internal static void Load(string name) {
		if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene not registered: " + name); return; }
		foreach (var g in all.ToArray()) if (!g.asset && !g.ddol && g.transform.p == null) Kill(g);
		Application.loadedLevelName = name;
		levelStart = now;
		Build(build);
	}

	static void Send(IEnumerable<Component> cs, string message) { foreach (var c in cs) Send(c, message); }

	internal static object Send(object target, string message) {
		var t = target.GetType();
		if (!messages.TryGetValue((t, message), out var m)) {
			for (var b = t; m == null && b != null; b = b.BaseType)
				m = b.GetMethod(message, Any, Type.EmptyTypes);
			messages[(t, message)] = m;
		}
		var r = m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
		return r;
	}

	internal static void Refresh(GameObject g) {
		if (building > 0 || g.asset || g.dead) return;
		foreach (var c in g.comps.ToArray()) Refresh(c);
		foreach (var k in g.transform.kids.ToArray()) Refresh(k.go);
	}

	internal static void Refresh(Component c) {
		var g = c.go;
		if (building > 0 || c.dead || g.asset) return;
		if (!c.awoken && g.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
		bool on = c.awoken && !c.dead && g.activeInHierarchy && (c is not Behaviour b || b.en);
		if (on == c.live) return;
		c.live = on;
		if (!g.activeInHierarchy) foreach (var r in routines.ToArray()) if (r.b == c) r.Stop();
		Send(c, on ? "OnEnable" : "OnDisable");
	}

	internal static void Kill(Object o) {
		// Destroying a Transform is ignored without a word here, where Unity logs an error.
		if (!o || o is Transform) return;
		if (o is GameObject g) {
			g.transform.Attach(null);
			KillTree(g);
		} else if (o is Component c) {
			Off(c);
			c.go.comps.Remove(c);
		} else o.dead = true;
	}

	static void KillTree(GameObject g) {
		foreach (var c in g.comps.ToArray()) Off(c);
		foreach (var k in g.transform.kids.ToArray()) KillTree(k.go);
		g.dead = true;
		all.Remove(g);
	}

	static void Off(Component c) {
		if (c.live) {
			c.live = false;
			Send(c, "OnDisable");
		}
		if (c.awoken) Send(c, "OnDestroy");
		c.dead = true;
	}
}

class Inv { internal MonoBehaviour b; internal string n; internal double due; internal float rate; }
