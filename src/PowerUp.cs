/*
 * State of a timed power-up; setActive stores the flag and raises the activated or stopped event
 * to match it.
 */
using System;

[Serializable]
public class PowerUp {
	public delegate void PowerUpEvent();
	public event PowerUpEvent onPowerUpActivated;
	public event PowerUpEvent onPowerUpStopped;

	public float duration = 10f;

	internal bool isActive;

	internal void setActive(bool active) {
		isActive = active;
		PowerUpEvent handler = active ? onPowerUpActivated : onPowerUpStopped;
		if (handler != null) handler();
	}
}
