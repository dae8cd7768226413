/*
 * Holds the images for each objective id; getFromId returns the first entry whose id matches
 * exactly, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveVisuals : MonoBehaviour
{
	public static ObjectiveVisuals script;

	public List<ObjectiveVisual> visuals = new List<ObjectiveVisual> ();

	public void Awake ()
	{
		script = this;
	}

	public ObjectiveVisual getFromId (string id)
	{
		foreach (ObjectiveVisual visual in visuals) {
			if (visual.id == id) {
				return visual;
			}
		}
		return null;
	}
}
