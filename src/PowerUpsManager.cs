using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the power-ups: each is active for its duration, with events at its start and end.
/// </summary>
public class PowerUpsManager : MonoBehaviour {
	public static PowerUpsManager script;

	public PowerUp distantPickup = new PowerUp(), immortal = new PowerUp();

	void Awake() {
		script = this;
	}

	public bool isPowerUpActive(PowerUp powerUp) {
		return powerUp.isActive;
	}

	public void activatePowerUp(PowerUp powerUp, Action onDone) {
		StartCoroutine(run(powerUp, onDone));
	}

	IEnumerator run(PowerUp powerUp, Action onDone) {
		powerUp.setActive(true);
		yield return new WaitForSeconds(powerUp.duration);
		powerUp.setActive(false);
		if (onDone != null) onDone();
	}
}
