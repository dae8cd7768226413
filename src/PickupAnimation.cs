using UnityEngine;
using DG.Tweening;

/// <summary>
/// The look of a Pickup: its highlight, and the pick-up animation after which the Pickup removes itself.
/// </summary>
public class PickupAnimation : MonoBehaviour {
	public GameObject highlight;
	public float pickupDuration = 0.3f;


	public void HighlightPickup(){
		highlight.SetActive( true );
	}

	public void Pickup(){
		transform.DOScale( 0f, pickupDuration ).SetEase( Ease.InBack ).OnComplete( pickupDone );
	}

	void pickupDone(){
		GetComponent<Pickup>().Invoke( "removeAtPositionDone", 0f );
	}
}
