/*
 * Bundles a PersistentData component with its scene name and entry, stored exactly as the
 * constructor receives them.
 */
using UnityEngine;

public class PersistentDataItem {
	public PersistentData target;
	public string sceneName;
	public PersistentDataEntry dto;

	public PersistentDataItem (PersistentData target, string sceneName, PersistentDataEntry dto)
	{
		this.target = target;
		this.sceneName = sceneName;
		this.dto = dto;
	}
}
