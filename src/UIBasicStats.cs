/*
 * Reloads the scene that is currently loaded when restart is clicked; Awake keeps the latest
 * instance in script.
 */
using UnityEngine;

public class UIBasicStats : MonoBehaviour {
	public static UIBasicStats script;

	void Awake() {
		script = this;
	}

	public void onRestartClick() {
		Application.LoadLevel(Application.loadedLevelName);
	}
}
