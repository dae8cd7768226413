/*
 * Plays a power-up ray each time the object is enabled. It resets rotation, shakes the camera,
 * runs the particle emitters for 0.75 s and drives the ray's horizontal scale and opacity from
 * animCurve. When the curve finishes, the ray collapses, onAnimationDone fires and a 50-particle
 * burst plays. A second later the object disables itself, ready to be enabled again.
 */
using UnityEngine;
using System.Collections;

public class PowerUpRay : MonoBehaviour {
	public delegate void PowerUpRayEvent();

	public AnimationCurve animCurve;
	public SpriteRenderer _spriteRef;
	public ParticleSystem[] particleSystem;
	public ParticleSystem lateParticleSystem;
	public Transform rayContainer;
	Color _color = Color.white;

	public event PowerUpRayEvent onAnimationDone = null;

	void OnEnable() {
		transform.rotation = Quaternion.identity;
		StartCoroutine(EmitParticles());
		StartCoroutine(Animate());
		CameraShake.Instance.PowerRayShake();
	}

	IEnumerator EmitParticles() {
		for (int i = 0; i < particleSystem.Length; i++)
		{
			particleSystem[i].enableEmission = true;
		}
		yield return new WaitForSeconds(0.75f);
		for (int i = 0; i < particleSystem.Length; i++)
		{
			particleSystem[i].enableEmission = false;
		}
	}

	IEnumerator Animate () {
		float t = 0;
		do {
			// Opacity is the curve value plus 0.4, clamped to 0 to 1, so the ray stays visible
			// while the curve is low; e.g. 0.3 gives alpha 0.7.
			var rayOpacity = Mathf.Clamp01(animCurve.Evaluate(t) + 0.4f);
			var rayHeight = animCurve.Evaluate(t);
			_color.a = rayOpacity;
			rayContainer.localScale = new Vector3(rayHeight, 1, 1);
			_spriteRef.color = _color;
			// Scaled by 0.75, t reaches 1 after about 1.33 s of frames.
			t += Time.deltaTime * 0.75f;
			yield return null;
		} while (t < 1);
		rayContainer.localScale = Vector3.zero;
		AnimationDone();
		PowerBurst();
		yield return new WaitForSeconds(1f);
		this.gameObject.SetActive(false);
	}

	private void PowerBurst() {
		lateParticleSystem.Emit(50);
	}

	private void AnimationDone() {
		if (onAnimationDone != null) {
			onAnimationDone();
		}
	}
}
