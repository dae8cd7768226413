using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes overlays from their prefabs and stacks the shown ones by Canvas sorting order.
/// </summary>
public class OverlayManager : MonoBehaviour {
	public static OverlayManager script;

	const int baseSortingOrder = 10;

	public List<OverlayBox> overlayPrefabs;

	private List<OverlayBox> _shown = new List<OverlayBox>();

	void Awake() {
		script = this;
	}

	/// <summary>
	/// A new overlay of that type under the manager, hidden until AddOverlay.
	/// </summary>
	public T GetOverlay<T>() where T : OverlayBox {
		T overlay = Instantiate((T)overlayPrefabs.Find(prefab => prefab is T));
		overlay.transform.SetParent(transform, false);
		overlay.gameObject.SetActive(false);
		return overlay;
	}

	public void AddOverlay(OverlayBox overlay, bool closeOthers) {
		if (closeOthers) {
			foreach (OverlayBox other in _shown.ToArray()) {
				other.close();
			}
		}
		overlay.GetComponent<Canvas>().sortingOrder = GetSortingOrderForTop();
		_shown.Add(overlay);
		overlay.gameObject.SetActive(true);
	}

	public bool HasVisibleOverlay() {
		return _shown.Count > 0;
	}

	public int GetSortingOrderForTop() {
		if (_shown.Count == 0) return baseSortingOrder;
		return _shown[_shown.Count - 1].GetComponent<Canvas>().sortingOrder + 1;
	}

	public void RemoveOverlay(OverlayBox overlay) {
		_shown.Remove(overlay);
	}
}
