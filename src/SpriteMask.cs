using UnityEngine;

/// <summary>
/// The mask of a Masker: gives sprites the material of its own renderer.
/// </summary>
public class SpriteMask : MonoBehaviour {

	public void updateSprites( Transform t ){
		Material maskMaterial = GetComponent<Renderer>().sharedMaterial;

		foreach( SpriteRenderer sprite in t.GetComponentsInChildren<SpriteRenderer>( true ) ){
			sprite.sharedMaterial = maskMaterial;
		}
	}
}
