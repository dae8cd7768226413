/*
 * Offers a power-up for watching a video ad. Use subscribes to the ad's finish and skip events,
 * then plays the ad. Finishing grants the immortal power-up and closes the overlay; skipping only
 * unsubscribes and leaves it open.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayPowerUp : OverlayBox {

	[Range(1, 10)]
	static int _interval = 5;
	
	public override void Awake() {
		base.Awake();
	}

	public static bool ShouldShow() {
		int tries = Character.GetTries();

		Debug.Log("tries : "+tries);
		Debug.Log("_interval : "+_interval);

		// With _interval at 5, the overlay shows from the fifth try on: 4 tries gives 4 <= 4 and
		// returns false, 5 tries returns true.
		if (tries <= _interval - 1) return false;

		return true;
	}

	public override void OnDestroy() {
		base.OnDestroy();
	}

	public void Use() {
		AdvManager.script.AdvOverEnent += onAdComplete;
		AdvManager.script.AdvLoseEnent += onAdSkipped;
		AdvManager.script.PlayVideoAdv();
	}

	public void DontUse() {
		base.close();
	}

	private void onAdComplete() {
		// Both handlers unsubscribe from both events, so one ad outcome never triggers this
		// overlay twice.
		AdvManager.script.AdvOverEnent -= onAdComplete;
		AdvManager.script.AdvLoseEnent -= onAdSkipped;
		PowerUpsManager.script.activatePowerUp(PowerUpsManager.script.immortal, null);
		close();
	}

	private void onAdSkipped() {
		AdvManager.script.AdvOverEnent -= onAdComplete;
		AdvManager.script.AdvLoseEnent -= onAdSkipped;
		Debug.Log("Ad was skipped");
	}
}
