/*
 * An edit-mode component holding a reference to the next map item.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LSVisualConnecter : MonoBehaviour {

	public LSitem nextItem;
}
