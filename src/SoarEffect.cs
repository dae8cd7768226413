using UnityEngine;

/// <summary>
/// Bobs its object up and down each frame until stopped; moves by the change only, so tweens on
/// the same object still add up.
/// </summary>
public class SoarEffect : MonoBehaviour {

	public float amplitude = 0.05f;
	public float speed = 2f;

	private float _phase;
	private float _lastOffset;

	void Start(){
		_phase = Random.Range( 0f, Mathf.PI * 2f );
		_lastOffset = getOffset();
	}

	void Update(){
		float offset = getOffset();
		transform.localPosition += new Vector3( 0f, offset - _lastOffset, 0f );
		_lastOffset = offset;
	}

	float getOffset(){
		return Mathf.Sin( Time.time * speed + _phase ) * amplitude;
	}

	public void Stop(){
		enabled = false;
	}
}
