// Stand-in for Unity's engine (Transform, RectTransform), written for this project.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;
public class Transform : Component, IEnumerable {
	internal Transform p;
	internal List<Transform> kids = new();
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;

	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
	public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
	public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);

	public Vector3 TransformPoint(Vector3 v) {
		v = lr * Vector3.Scale(ls, v) + lp;
		return p == null ? v : p.TransformPoint(v);
	}
	public Vector3 InverseTransformPoint(Vector3 v) {
		if (p != null) v = p.InverseTransformPoint(v);
		return Div(Quaternion.Inverse(lr) * (v - lp), ls);
	}
	static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

	public Transform parent { get => p; set => SetParent(value); }
	public void SetParent(Transform parent, bool worldPositionStays = true) {
		Vector3 wp = position, ws = lossyScale;
		var wr = rotation;
		Attach(parent);
		if (worldPositionStays) {
			position = wp;
			rotation = wr;
			ls = parent == null ? ws : Div(ws, parent.lossyScale);
		}
		Host.Refresh(go);
	}
	internal void Attach(Transform parent) {
		p?.kids.Remove(this);
		p = parent;
		parent?.kids.Add(this);
	}

	public Transform root => p == null ? this : p.root;
	public int childCount => kids.Count;
	public Transform GetChild(int index) => kids[index];
	public Transform Find(string name) {
		var t = this;
		foreach (var s in name.Split('/'))
			if ((t = t.kids.Find(k => k.go.n == s)) == null) return null;
		return t;
	}
	public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
}

public class RectTransform : Transform {
	/// <summary>
	/// Kept apart from localPosition here, while in Unity moving anchoredPosition moves the
	/// transform too.
	/// </summary>
	public Vector2 anchoredPosition { get; set; }
	public Vector2 sizeDelta { get; set; }
}
