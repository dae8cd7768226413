// Stand-in for Unity's engine (Object, GameObject), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;
/// <summary>
/// Outside a frame (Host.inFrame false) this stub destroys at once, so the object tests false right
/// after the call; Unity always waits until the end of the current frame.
/// </summary>
public class Object {
	static int count;
	internal int id = ++count;
	internal string n;
	internal bool dead;

	public string name { get => this is Component c ? c.go?.n : n; set { if (this is Component c) c.go.n = value; else n = value; } }

	public static bool operator ==(Object a, Object b) {
		bool x = !a, y = !b;
		return x || y ? x && y : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => o is not null && !o.dead;
	public override bool Equals(object o) => o is Object x ? this == x : o is null && dead;
	public override int GetHashCode() => id;

	public static void Destroy(Object o) { if (Host.inFrame) Host.doomed.Add(o); else Host.Kill(o); }
	public static void DontDestroyOnLoad(Object o) {
		// Marks the topmost ancestor's GameObject instead; Unity keeps only root objects this way
		// and warns when given a child.
		if ((o as GameObject ?? (o as Component)?.go) is GameObject g) g.transform.root.go.ddol = true;
	}

	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Object =>
		Host.all.Where(g => !g.asset && g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g).OfType<T>()).ToArray();

	public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = false) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
	public static Object Instantiate(Object original, Transform parent = null, bool worldPositionStays = false) {
		// Only GameObjects and components can be copied here; any other Object, such as a
		// Material, fails this cast, while Unity clones it.
		var src = original as GameObject ?? ((Component)original).go;
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var comps = new List<Component>();
		var g = Clone(src, map, comps);
		foreach (var c in comps) Copy(c, (Component)map[c], map);
		g.n += "(Clone)";
		Transform ct = g.transform, st = src.transform;
		ct.Attach(parent);
		if (parent == null || worldPositionStays) (ct.position, ct.rotation) = (st.position, st.rotation);
		Host.Refresh(g);
		return (Object)map[original];
	}

	static GameObject Clone(GameObject s, Dictionary<object, object> map, List<Component> comps) {
		var g = new GameObject(s.n) { act = s.act, tag = s.tag };
		if (s.transform is RectTransform) g.SwapRect();
		Transform st = s.transform, t = g.transform;
		(t.lp, t.lr, t.ls) = (st.lp, st.lr, st.ls);
		map[s] = g;
		map[st] = t;
		comps.Add(st);
		foreach (var c in s.comps.Skip(1)) {
			g.Add((Component)(map[c] = Activator.CreateInstance(c.GetType(), true)));
			comps.Add(c);
		}
		foreach (var k in st.kids) Clone(k.go, map, comps).transform.Attach(t);
		return g;
	}

	// As Unity serializes: the engine's own components whole, scripts' public and [SerializeField] fields.
	static void Copy(Component s, Component d, Dictionary<object, object> map) {
		for (var t = s.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			foreach (var f in t.GetFields(Host.Any))
				if (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField))) f.SetValue(d, Map(f.GetValue(s), map));
		if (s is Behaviour b) ((Behaviour)d).en = b.en;
	}

	static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	static object Map(object v, Dictionary<object, object> map) {
		if (v == null || v is Delegate) return null;
		if (map.TryGetValue(v, out var m)) return m;
		var t = v.GetType();
		if (v is Array a) {
			var n = (Array)(map[v] = a.Clone());
			for (int i = 0; i < n.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
			return n;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			var n = (IList)(map[v] = Activator.CreateInstance(t));
			foreach (var e in (IList)v) if (e is not Delegate) n.Add(Map(e, map));
			return n;
		}
		if (v is Object || !t.IsClass || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
		var c = map[v] = memberwise.Invoke(v, null);
		for (; t != null; t = t.BaseType)
			foreach (var f in t.GetFields(Host.Any)) f.SetValue(c, Map(f.GetValue(v), map));
		return c;
	}
}

public sealed class GameObject : Object {
	internal List<Component> comps = new();
	internal bool act = true, asset, ddol;

	public GameObject() : this("New Game Object") {}
	public GameObject(string name, params Type[] components) {
		n = name;
		Add(new Transform());
		Host.all.Add(this);
		foreach (var t in components) AddComponent(t);
	}

	public Transform transform => (Transform)comps[0];
	public string tag { get; set; } = "Untagged";
	public bool activeSelf => act;
	public bool activeInHierarchy => act && (transform.p == null || transform.p.go.activeInHierarchy);
	public void SetActive(bool value) {
		if (act != value) { act = value; Host.Refresh(this); }
	}

	internal void Add(Component c) {
		c.go = this;
		comps.Add(c);
	}

	internal void SwapRect() {
		var o = transform;
		var r = new RectTransform { go = this, p = o.p, kids = o.kids, lp = o.lp, lr = o.lr, ls = o.ls };
		foreach (var k in r.kids) k.p = r;
		if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = r;
		comps[0] = r;
		o.dead = true;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type type) {
		bool ui = type == typeof(RectTransform) || type.Name == "Canvas";
		for (var b = type; b != null; b = b.BaseType) {
			ui |= b.Namespace == "UnityEngine.UI";
			foreach (var a in b.GetCustomAttributesData())
				if (a.AttributeType.Name == "RequireComponent")
					foreach (var arg in a.ConstructorArguments) if (arg.Value is Type r && GetComponent(r) == null) AddComponent(r);
		}
		if (ui && transform is not RectTransform) SwapRect();
		if (typeof(Transform).IsAssignableFrom(type)) return transform;
		var c = (Component)Activator.CreateInstance(type, true);
		Defaults(c);
		Add(c);
		Host.Refresh(c);
		return c;
	}

	// As Unity's serializer leaves them: a script's serialized strings, arrays and lists are never null.
	static void Defaults(Component c) {
		for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(Host.Any)) {
				var ft = f.FieldType;
				if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
			}
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
	public Component GetComponent(string type) => comps.Find(c => c.GetType().Name == type);
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
	IEnumerable<GameObject> Tree(bool all) =>
		all || activeInHierarchy ? transform.kids.SelectMany(k => k.go.Tree(all)).Prepend(this) : Enumerable.Empty<GameObject>();
	public T GetComponentInParent<T>() {
		for (var t = transform; t != null; t = t.p)
			if (t.go.GetComponent<T>() is T c) return c;
		return default;
	}

	/// <summary>
	/// The name is matched whole; Unity reads a name containing '/' as a path through the
	/// hierarchy.
	/// </summary>
	public static GameObject Find(string name) => Host.all.Find(g => !g.asset && g.n == name && g.activeInHierarchy);
	/// <summary>
	/// Any tag is accepted and an unknown one simply finds nothing; Unity throws for a tag it has
	/// not defined.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => Host.all.Where(g => !g.asset && g.tag == tag && g.activeInHierarchy).ToArray();
}
