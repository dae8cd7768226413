/*
 * Tracks whether one objective is complete and shows its child named "active" or "inactive" to
 * match. Both children must exist under those names.
 */
using UnityEngine;

public class LSObjectiveItem : MonoBehaviour {

	public ObjectiveDTO dto;
	public bool isComplete = false;

	public void activate(){
		isComplete = true;
		transform.Find("inactive").gameObject.SetActive( false );
		transform.Find("active").gameObject.SetActive( true );
	}

	public void deactivate(){
		isComplete = false;
		transform.Find("inactive").gameObject.SetActive( true );
		transform.Find("active").gameObject.SetActive( false );
	}
}
