using UnityEngine;

/// <summary>
/// Values kept across scene loads; the first instance stays, later ones remove themselves.
/// </summary>
public class SessionData : MonoBehaviour {

	public static SessionData script;

	public string newlyCompeletedLevelSceneName = string.Empty;

	void Awake(){
		if( script != null ){
			Destroy( gameObject );
			return;
		}
		script = this;
		DontDestroyOnLoad( gameObject );
	}
}
