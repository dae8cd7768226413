/*
 * Finds a scene object by name and returns its Camera component.
 */
using UnityEngine;

public class CameraUtils
{
	public static Camera findCameraByName (string name)
	{
		return GameObject.Find (name).GetComponent<Camera> ();
	}
}
