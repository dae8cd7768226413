using UnityEngine;

/// <summary>
/// Base of the overlays; the OverlayManager shows them, each with its own Canvas.
/// </summary>
public class OverlayBox : MonoBehaviour {

	public virtual void Awake() {
	}

	public virtual void OnValidate() {
	}

	public virtual void OnDestroy() {
	}

	public void close() {
		OverlayManager.script.RemoveOverlay(this);
		Destroy(gameObject);
	}
}
