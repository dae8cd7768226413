/*
 * Reapplies tintColor to this renderer's material every frame, so changes to the field show
 * immediately.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MeshMaterialColor : MonoBehaviour {
	public Color tintColor;

    private Renderer _renderer;

	public void Awake() {
	    _renderer = GetComponent<Renderer>();
	    _renderer.material.color = tintColor;
	}

	public void Update () {
		_renderer.material.color = tintColor;
	}
}
