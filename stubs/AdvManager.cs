// Stand-in for the ad network's manager (not rebuilt), written for this project: no ad shows; a video counts as watched unless a test sets adWatched to false.
using UnityEngine;

public class AdvManager : MonoBehaviour {
	public static AdvManager script;
	public event System.Action AdvOverEnent;
	public event System.Action AdvLoseEnent;
	public bool adWatched = true;

	void Awake() { script = this; }

	public void HideBannerAdv() { Debug.Log("[AdvManager] no banner here"); }

	public void PlayVideoAdv() {
		Debug.Log("[AdvManager] no video here: counted as " + (adWatched ? "watched" : "skipped"));
		if (adWatched) AdvOverEnent?.Invoke();
		else AdvLoseEnent?.Invoke();
	}
}
