using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment, then puts it back where it was.
/// </summary>
public class CameraShake : MonoBehaviour {
	public static CameraShake Instance;

	public float rayShakeDuration = 0.5f;
	public float rayShakeAmount = 0.2f;

	private Vector3 _restPosition;
	private float _shakeTimeLeft;


	public void Awake(){
		Instance = this;
	}

	public void PowerRayShake(){
		if( _shakeTimeLeft <= 0f ){
			_restPosition = transform.localPosition;
		}
		_shakeTimeLeft = rayShakeDuration;
	}

	public void Update(){
		if( _shakeTimeLeft <= 0f ){
			return;
		}

		_shakeTimeLeft -= Time.deltaTime;
		Vector3 offset = new Vector3( Random.Range( -rayShakeAmount, rayShakeAmount ), Random.Range( -rayShakeAmount, rayShakeAmount ), 0f );
		transform.localPosition = _shakeTimeLeft > 0f ? _restPosition + offset : _restPosition;
	}
}
