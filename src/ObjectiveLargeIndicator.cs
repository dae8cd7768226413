/*
 * Stops a large objective indicator's animation and hides its object.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class ObjectiveLargeIndicator : MonoBehaviour
{
	public void Hide ()
	{
		GetComponent<Animation> ().Stop ();
		gameObject.SetActive (false);
	}
}
