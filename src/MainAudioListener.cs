/*
 * Keeps the global audio listener volume in sync with a saved preference, exposing the instance
 * through a static field set in Awake.
 */
using UnityEngine;

public class MainAudioListener : MonoBehaviour {
    public static MainAudioListener script;

	public void Awake () {
        script = this;
        SetVolume(GetVolume());
    }

    public void SetVolume(float value) {
        AudioListener.volume = value;
        PlayerPrefs.SetFloat("main_volume", value);
        PlayerPrefs.SetInt("main_volume_was_set", 1);
    }

    public float GetVolume() {
        // Falls back to full volume 1 until SetVolume has stored a value and set the flag.
        return PlayerPrefs.GetInt("main_volume_was_set") == 1 ? PlayerPrefs.GetFloat("main_volume") : 1;
    }
}
