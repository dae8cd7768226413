using UnityEngine;

/// <summary>
/// One section of a FillScaler: its share of the container, and its size as a scale.
/// </summary>
public class ScalableFill : MonoBehaviour {
	public float fillPercentage;
	public bool addedToHierarchy;


	public void ResizeTo( Vector2 size ){
		transform.localScale = new Vector3( size.x, size.y, 1f );
	}
}
