/*
 * A collectible that records it was collected and plays a collect sound whose number rises with
 * quick successive pickups. While the distant-pickup power-up is active, the pickup is highlighted
 * and its circle collider radius is ten times larger. It subscribes to the power-up's events on
 * Start, unsubscribes on OnDestroy, and applies the power-up at once if it is already active.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
	[HideInInspector]
	public bool wasCollected = false;

	PickupAnimation _pickupAnimation;


	public void Start(){
		_pickupAnimation = GetComponent<PickupAnimation>();
		// The sound counters are static, so every pickup's Start resets the shared sequence.
		_pickupSoundId = 0;
		_lastSoundPlay = 0f;

		PowerUpsManager.script.distantPickup.onPowerUpActivated += onPowerUpActivated;
		PowerUpsManager.script.distantPickup.onPowerUpStopped += onPowerUpStopped;

		if( PowerUpsManager.script.isPowerUpActive( PowerUpsManager.script.distantPickup ) ){
			onPowerUpActivated();
		}
	}

	public void OnDestroy(){
		PowerUpsManager.script.distantPickup.onPowerUpActivated -= onPowerUpActivated;
		PowerUpsManager.script.distantPickup.onPowerUpStopped -= onPowerUpStopped;
	}

	void onPowerUpActivated(){
		_pickupAnimation.HighlightPickup();
		// The radius grows one second after activation, while onPowerUpStopped divides it by 10 at
		// once.
		Invoke( "IncreaseColliderRadius", 1f);
	}

	void IncreaseColliderRadius(){
		gameObject.GetComponent<CircleCollider2D>().radius *= 10f;
	}

	void onPowerUpStopped(){
		gameObject.GetComponent<CircleCollider2D>().radius /= 10f;
	}

	// Called to collect this pickup
	public void collect () {
		wasCollected = true;
		playCollectSound();
	}

	static float _lastSoundPlay;
	static int _pickupSoundId;

	public static void playCollectSound(){
		float time = Time.timeSinceLevelLoad;
		float timeDelta = time - _lastSoundPlay;
		_lastSoundPlay = time;

		// Collects less than 5 s apart step the sound through 1, 2, 3 and stay at 3. A gap of 5 s
		// or more resets it to 1. For example, collects at t=10, 11, 12, 13 and 20 play 1, 2, 3, 3
		// and 1.
		if( timeDelta < 5f ){
			_pickupSoundId++;
			if( _pickupSoundId > 3 ){
				_pickupSoundId = 3;
			}
		}else{
			_pickupSoundId = 1;
		}

		SoundEffects.script.play( "stone-collect-" + _pickupSoundId, -1f, true, 1f );
	}

	public void removeAtPosition( Vector3 pos ){
		_pickupAnimation.Pickup();
	}
	
	void removeAtPositionDone(){
		Destroy( gameObject );
	}
}
