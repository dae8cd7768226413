// Stand-in for the ad network's manager (not rebuilt), written for this project: no ad shows; a video counts as watched.
using UnityEngine;

public class AdvManager : MonoBehaviour {
	public static AdvManager script;
	public event System.Action AdvOverEnent;
	public event System.Action AdvLoseEnent;

	void Awake() { script = this; }

	public void HideBannerAdv() { Debug.Log("[AdvManager] no banner here"); }

	public void PlayVideoAdv() {
		Debug.Log("[AdvManager] no video here: counted as watched");
		AdvOverEnent?.Invoke();
	}
}
