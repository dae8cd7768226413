// Stand-in for Unity's engine (Component, Behaviour, MonoBehaviour, coroutines), written for this project.
using System.Collections;

namespace UnityEngine;
public class Component : Object {
	internal GameObject go;
	internal bool awoken, started, live;

	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public string tag { get => go.tag; set => go.tag = value; }
	public T GetComponent<T>() => go.GetComponent<T>();
	public Component GetComponent(System.Type type) => go.GetComponent(type);
	public Component GetComponent(string type) => go.GetComponent(type);
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}

public class Behaviour : Component {
	internal bool en = true;
	public bool enabled { get => en; set { if (en != value) { en = value; Host.Refresh(this); } } }
}

public class MonoBehaviour : Behaviour {
	public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
	public void InvokeRepeating(string methodName, float time, float repeatRate) =>
		Host.invokes.Add(new Inv { b = this, n = methodName, due = Host.now + time, rate = repeatRate });
	public void CancelInvoke() => Host.invokes.RemoveAll(i => i.b == this);
	public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.b == this && i.n == methodName);

	/// <summary>
	/// There is no StopCoroutine or StopAllCoroutines here, unlike Unity. A routine ends only when
	/// it finishes, its object dies, the object goes inactive or the host resets.
	/// </summary>
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!go.activeInHierarchy) { Debug.LogError("Coroutine not started: " + name + " is inactive"); return null; }
		var c = new Coroutine { e = routine, b = this };
		Host.routines.Add(c);
		c.Run();
		return c;
	}

	public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction {}

public class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }

public sealed class Coroutine : YieldInstruction {
	internal IEnumerator e;
	internal MonoBehaviour b;
	internal bool done;
	object wait;
	double until;
	int frame;

	internal void Run() {
		while (true) {
			if (!e.MoveNext()) { Stop(); return; }
			wait = e.Current;
			frame = Time.frameCount;
			if (wait is IEnumerator inner) wait = b.StartCoroutine(inner);
			if (wait is WaitForSeconds w) until = Host.now + w.s;
			if (wait is not Coroutine { done: true }) return;
		}
	}

	internal void Resume() {
		if (b.dead) Stop();
		else if (!done && (wait is Coroutine c ? c.done : wait is WaitForSeconds ? Host.now + 1e-5 >= until : frame < Time.frameCount)) Run();
	}

	internal void Stop() {
		done = true;
		Host.routines.Remove(this);
	}
}
